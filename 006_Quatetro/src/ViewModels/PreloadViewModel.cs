/*
 * Prepares local data before the app opens. Depending on why the screen was opened, it rebuilds or
 * clears the database and then runs the preload service. After a login it also imports contacts in
 * chunks and runs the contact wizard search, then goes to the contact suggestion list; every other
 * case goes straight to the main screen. The invoke reason set in Prepare picks the branch taken
 * in LoadDataAsync. Progress from both the import and the wizard is turned into a percentage and
 * written to IndicatorText on the main thread. Any failure is routed through OnError, which
 * chooses the next screen.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo;
using Joker.ViewModels;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Quatetro.Services;
using Quatetro.Services.Network.Contact;
using Quatetro.Utils;
using Quatetro.ViewModels.ContactWizard;
using Quatetro.ViewModels.Common;
using Newtonsoft.Json;

namespace Quatetro.ViewModels
{
  public class PreloadViewModel : BaseJobViewModel, IMvxViewModel<PreloadViewModel.InitParameter>
  {
    /// <summary>
    /// Number of contacts per request passed to GetAllChunked, used only on the login path.
    /// </summary>
    private const int CONTACT_CHUNK_SIZE = 100;

    /// <summary>
    /// Unknown is the default value, so an unset reason skips both database steps and only runs the
    /// preload before going to the main screen.
    /// </summary>
    public enum InvokeReason
    {
      Unknown,
      Cleanup,
      Update,
      Login,
    }

    private InvokeReason _invokedBy;
    public InvokeReason InvokedBy
    {
      get { return _invokedBy; }
      set { _invokedBy = value; RaisePropertyChanged(() => InvokedBy); }
    }

    private string _indicatorText;
    public string IndicatorText
    {
      get { return _indicatorText; }
      set { _indicatorText = value; RaisePropertyChanged(() => IndicatorText); }
    }

    private ICommand _contactWiziardFinished;
    public ICommand ContactWiziardFinished
    {
      get
      {
        // The command is created on first read and the same instance is returned afterwards.
        _contactWiziardFinished = _contactWiziardFinished ?? new MvxCommand(FinishPreload);
        return _contactWiziardFinished;
      }
    }

    protected Services.IPreloadService _preloadService;
    protected IContactWizardService _contactWizard;
    protected INormalContactDataService _contactService;

    public PreloadViewModel(Services.IPreloadService preloadService,
      IContactWizardService contactWizard,
      Services.Network.Contact.INormalContactDataService contactService)
		{
		  this._preloadService = preloadService;
		  this._contactWizard = contactWizard;
		  this._contactService = contactService;

      Settings.IsFirstRequest = 1;
		}

    public void Prepare(InitParameter parameter)
    {
      InvokedBy = parameter.InvokeReason;
    }

    public override async Task LoadDataAsync(bool IgnoreCache)
    {
      try
      {
        // The handler is attached here and detached in the finally block, so it only reports
        // progress while this load runs, whether the load succeeds or throws.
        _contactWizard.OnProgress += OnContactWizard_Progress;

        if (InvokedBy == InvokeReason.Update)
        {
          await ShowIndicatorText("indicator_update_db");
          // The database work runs as a separate task so the main thread stays free while the
          // indicator text is shown.
          await Task.Factory.StartNew(() => { DBHelper.RecreateDatabase(); });
        }
        else if (InvokedBy == InvokeReason.Cleanup || InvokedBy == InvokeReason.Login)
        {
          //clear database and settings
          await ShowIndicatorText("indicator_clear_db");
          // Cleanup and Login both wipe the database and the saved filters; Update instead
          // recreates the database.
          await Task.Factory.StartNew(() => { DBHelper.ClearDatabase(); Settings.ClearFilters(); });
        }

        IndicatorText = TextSource.GetText("indicator_preload");
        await _preloadService.DoStartPreload();

        if (InvokedBy == InvokeReason.Login)
        {
          // The callback gets the import progress as a fraction; for example 0.456 * 100 = 45.6,
          // which rounds to 46 and is formatted into the progress text.
          await _contactService.GetAllChunked(true, CONTACT_CHUNK_SIZE, progress => {
            InvokeOnMainThread(() => {
              var percentage = Math.Round(progress * 100);
              var text = string.Format(TextSource.GetText("indicator_contact_import_progress"), percentage);
              IndicatorText = text;
            });
          });

          await _contactWizard.StartSearch();
          // This method is async void and is not awaited, so the finally block can detach the
          // handler before navigation completes.
          FinishPreload_WithContactSuggestions();
        }
        else
        {
          FinishPreload();
        }
      }
      catch (Exception e)
      {
        // Exceptions from the database steps, the preload, the contact import or the wizard search
        // all end up here instead of propagating.
        OnError(e);
      }
      finally
      {
        _contactWizard.OnProgress -= OnContactWizard_Progress;
      }
		}

    /// <summary>
    /// Sets the text and then waits, 1000 ms by default, so a short step is still visible before
    /// the next text replaces it.
    /// </summary>
    private async Task ShowIndicatorText(string stringKey, int durationInMs = 1000)
    {
      IndicatorText = TextSource.GetText(stringKey);
      //Leave the text displaying for some time
      await Task.Delay(durationInMs);
    }

	  private void OnContactWizard_Progress(object sender, ProgressEventArgs args)
	  {
		// Without this guard the division below would divide by zero when the wizard reports no
		// maximum.
		if (args.MaxProgress == 0)
		{
			// avoid division by zero
			return;
		}

	    InvokeOnMainThread(() =>
	    {
	      // The cast to float avoids integer division; for example 1 of 3 gives 33.33..., which
	      // rounds to 33, while integer math would give 0.
	      var percentage = Math.Round((float)args.CurrentProgress / args.MaxProgress * 100);
	      var text = string.Format(TextSource.GetText("indicator_contact_wizard_progress"), percentage);
	      IndicatorText = text;
	    });
	  }

    private async void FinishPreload_WithContactSuggestions()
    {
      await NavigationService.Navigate<ContactWizardListViewModel>();
    }

    private async void FinishPreload()
    {
      await NavigationService.Navigate<MainViewModel>();
    }

    public override async void OnError(Exception exception)
    {
      switch (exception)
      {
        // An InvalidOperationException leads to the contact permission screen and skips the base
        // error handling.
        case InvalidOperationException _:
          await NavigationService.Navigate<ContactWizardPermissionViewModel>();
          break;
        default:
          base.OnError(exception);
          // Every other error is passed to the base handler, and the flow still continues to the
          // main screen.
          FinishPreload();
          break;
      }
    }

    /// <summary>
    /// The navigation parameter; an unset InvokeReason stays Unknown.
    /// </summary>
    public class InitParameter : IInitParameter
    {
      public InvokeReason InvokeReason { get; set; }
    }

	}
}

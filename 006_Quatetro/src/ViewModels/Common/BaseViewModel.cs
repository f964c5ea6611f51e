/*
 * The shared base for the app's view models. It resolves the navigation service in its constructor
 * and exposes badge, back-navigation and premium-hint bindables along with a search command.
 * Errors are sorted before they reach the base handler: auth errors and 401/403 results reset
 * stored credentials and open the wizard, while network and server errors are turned into
 * localized messages by HTTP status. It also routes clicks on content items to the action service
 * or to navigation, and a reload that ignores the cache clears the database and filters after the
 * base load.
 */
using Echo.Exceptions;
using Enigma.Exceptions;
using Enigma.Services.Auth;
using Joker.Job;
using Joker.Utils;
using Joker.ViewModels;
using Quatetro.Services;
using Quatetro.Utils;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;

namespace Quatetro.ViewModels.Common
{
  public abstract class BaseViewModel : CoreViewModel, IOnErrorHandler
  {
    protected override string GeneralNamespace { get { return "Quatetro"; } }


    #region Members
    bool m_NavBack;
    public IMvxNavigationService NavigationService { get; set; }
    bool m_ShowPremiumHint;
    #endregion

    #region ViewModel Bindables
    /// <summary>
    /// Holds no local state: each get and set resolves the badge service again and reads from or
    /// writes to that service.
    /// </summary>
    public List<int> BadgeValues
    {
      get { return Mvx.IoCProvider.Resolve<IBadgeNotificationService>().CurrentBadges; }
      set
      {
        Mvx.IoCProvider.Resolve<IBadgeNotificationService>().UpdateBadges(value);
        RaisePropertyChanged(() => BadgeValues);
      }
    }

    public bool NavBack
    {
      get { return m_NavBack; }
      set
      {
        m_NavBack = value;
        RaisePropertyChanged(() => NavBack);
      }
    }

    public bool ShowPremiumHint
    {
      get { return m_ShowPremiumHint; }
      set
      {
        // The change notification fires while the field still holds the new value, so a bound view
        // sees true once; the field is reset right after, and later reads of the getter return
        // false.
        m_ShowPremiumHint = value;
        RaisePropertyChanged(() => ShowPremiumHint);

        // Erneut auf false setzen, das der Nutzer nach dem Verlassen der Seite
        //  und foirgenden Aufrufen nicht wieder den HinweisDialog sieht
        m_ShowPremiumHint = false;
      }
    }
    #endregion

    #region Commands
    /// <summary>
    /// Each read of the property builds a new command instance.
    /// </summary>
    public ICommand ShowSearch
    {
      get
      {
        return new MvxAsyncCommand(async () =>
        {
          await NavigationService.Navigate<Search.SearchViewModel>();
        });
      }
    }
    #endregion

    public BaseViewModel()
    {
      NavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
    }

    /// <summary>
    /// The database and filters are cleared only after base.LoadData has returned, and only when
    /// IgnoreCache is true.
    /// </summary>
    public override void LoadData(bool IgnoreCache)
    {
      base.LoadData(IgnoreCache);

      if (IgnoreCache)
      {
        // Alle vorhandenen Daten aus der Datenbank löschen
        Echo.DBHelper.ClearDatabase();

        // Alle Filter löschen
        Settings.ClearFilters();
      }
    }

    #region Error/Exception Handling
    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, this branch takes any AuthExceptionNew, or a
    /// ResultErrorException whose ErrorNumber is 401 or 403; a ResultErrorException with, say, 500
    /// moves on to the later checks.
    /// </summary>
    public async override void OnError(Exception exception)
    {
      // Bei bestimmten Rückgabecodes, setzen wir den angemeldeten Nutzer auf "abgemeldet", in der Hoffnung,
      // dass er sich erneut anmelden kann.
      if (exception is AuthExceptionNew || (exception as ResultErrorException) != null && (((ResultErrorException)exception).ErrorNumber == 401 || ((ResultErrorException)exception).ErrorNumber == 403))
      {
        var authService = Mvx.IoCProvider.Resolve<IAuthService>();

        // If the user is not authorized, the exception stops here and base.OnError is never
        // called.
        if (authService.IsAuthorized())
        {
          // Reset saved credentials (reauthenticate user to fix "401/403 Unauthorized" error)
          Enigma.Helpers.Settings.Reset_Credentials();
          await NavigationService.Navigate<WizardViewModel>();
        }
      }
      // Netzwerkfehler abfangen und eine Benutzerfreundliche Fehlermeldung ausgeben.
      else if (exception is WebException)
      {
        var exp = exception as WebException;

        // A refused connection gets a fixed message; an HTTP response is mapped by its status
        // code; any other WebException keeps its own message.
        if (exp.Status == WebExceptionStatus.ConnectFailure)
          base.OnError(new LocalizedException(GlobalTextSource.GetText("error_connection_failure")));
        else if (exp.Response is HttpWebResponse)
        {
          var response = exp.Response as HttpWebResponse;
          var responseErrorMsg = this.GetErrorMsg(response.StatusCode, exception.Message);

          base.OnError(new LocalizedException(responseErrorMsg, exception));
        }
        else
          base.OnError(new LocalizedException(exception.Message, exception));
      }

      else if (exception is ServerErrorException)
      {
        var exp = exception as ServerErrorException;

        // The mapped message from ResponseStatusCode is used only when the inner exception is a
        // WebException that carries an HTTP response; otherwise the exception goes to the base
        // unchanged.
        if (exception.InnerException is WebException && ((WebException)exception.InnerException).Response is HttpWebResponse)
        {
          var errMsg = GetErrorMsg(exp.ResponseStatusCode, exception.Message);
          base.OnError(new LocalizedException(errMsg, exception));
        }
        else
          base.OnError(exception);
      }
      else
        base.OnError(exception);
    }
    /// <summary>
    /// Maps known HTTP statuses to localized texts, e.g. NotFound (404) becomes the
    /// "error_not_found" text; an unlisted status such as 401 returns origMessage, which may be
    /// null.
    /// </summary>
    private string GetErrorMsg(HttpStatusCode errorCode, string origMessage = null)
    {
      switch (errorCode)
      {
        case HttpStatusCode.BadGateway:
          return GlobalTextSource.GetText("error_bad_gateway");
        case HttpStatusCode.BadRequest:
          return GlobalTextSource.GetText("error_bad_request");
        case HttpStatusCode.GatewayTimeout:
          return GlobalTextSource.GetText("error_gateway_timeout");
        case HttpStatusCode.InternalServerError:
          return GlobalTextSource.GetText("error_internal_server_error");
        case HttpStatusCode.NotFound:
          return GlobalTextSource.GetText("error_not_found");
        case HttpStatusCode.ServiceUnavailable:
          return GlobalTextSource.GetText("error_service_unavailable");
        case HttpStatusCode.RequestTimeout:
          return GlobalTextSource.GetText("error_request_timeout");
        case HttpStatusCode.NotAcceptable:
          return GlobalTextSource.GetText("error_not_acceptable");
        case HttpStatusCode.RequestUriTooLong:
          return GlobalTextSource.GetText("error_too_long_uri");
        case HttpStatusCode.ExpectationFailed:
          return GlobalTextSource.GetText("error_expectation_failed");
        default:
          return origMessage;
      }
    }
    #endregion

    #region ContentDataClickAction
    /// <summary>
    /// A null Action_Value is ignored. Otherwise Action_Value must hold the type each case casts
    /// to: string, string[] for addresses, or int for ids. A mismatched type throws
    /// InvalidCastException.
    /// </summary>
    protected async void ContentDataClickAction(ContentDataItem ConDataItem)
    {
      if (ConDataItem.Action_Value == null)
        return;
      
      // Befehlsdienst
      var _commandService = Mvx.IoCProvider.Resolve<ICommonActionService>();

      switch (ConDataItem.ClickActionType)
      {
        case ClickActionTypes.Homepage:
          var homepage = (string)ConDataItem.Action_Value;

          if (!homepage.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !homepage.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            homepage = "http://" + homepage;

          _commandService.ShowWebPage(homepage);
          break;
        case ClickActionTypes.Email:
          var email = (string)ConDataItem.Action_Value;
          _commandService.WriteEmail(email);
          break;
        case ClickActionTypes.Address:
          var address = (string[])ConDataItem.Action_Value;
          _commandService.ShowLocation(address);
          break;
        case ClickActionTypes.Phone:
          var phoneNumber = (string)ConDataItem.Action_Value;
          _commandService.PhoneCall(phoneNumber);
          break;
        case ClickActionTypes.Member:
          var memberId = (int)ConDataItem.Action_Value;

          // An id of 0 means there is no member to open, so no navigation happens.
          if(memberId != 0)
            await NavigationService.Navigate<Members.MemberViewModel, Members.MemberViewModel.InitParameter>(new Members.MemberViewModel.InitParameter() {
              Member_ID = memberId
            });
          break;
        case ClickActionTypes.Animal:
          var animalId = (int)ConDataItem.Action_Value;

          if (animalId != 0)
            await NavigationService.Navigate<Animals.AnimalViewModel, Animals.AnimalViewModel.InitParameter>(new Animals.AnimalViewModel.InitParameter() {
              Animal_ID = animalId
            });
          break;
        case ClickActionTypes.Premium:
          // The premium link comes from the localized texts and goes through the same scheme check
          // as the homepage case.
          string wd_benefits_url = GlobalTextSource.GetText("url_wd_benefits");

          if (!wd_benefits_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !wd_benefits_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            wd_benefits_url = "http://" + wd_benefits_url;

          _commandService.ShowWebPage(wd_benefits_url);
          break;
        default:
          break;
      }
    }
    #endregion

    #region WorkFlow
    /// <summary>
    /// Procedure function for the ViewModelController which indulges the management of the dynamic flow
    /// </summary>
    public virtual void HandleWorkflow() { }
    #endregion

    /// <summary>
    /// Only sets the flag and raises its change notification; nothing in this class sets it back to
    /// false.
    /// </summary>
    public void NavigateBack()
    {
      NavBack = true;
    }
  }
}

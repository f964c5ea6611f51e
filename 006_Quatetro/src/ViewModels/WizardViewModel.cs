/*
 * Welcome wizard for signed-out users. It builds four localized pages, each with a title, a text
 * and an image, and offers commands that open the login or registration screen. If the auth
 * service already reports an authorized user during construction, it navigates to the main screen
 * instead and Pages is never set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Quatetro.ViewModels.Common;
using Enigma.Services.Auth;

namespace Quatetro.ViewModels
{
  public class WizardViewModel : BaseViewModel
  {
    public class WizardPage
    {
      public enum WizardImage
      {
        /// <summary>
        /// None is not used by any of the pages built here.
        /// </summary>
        None,
        Logo,
        Timeline,
        Mediaupload,
        Champions,
      }
      public string Title { get; set; }
      public string Text { get; set; }
      public WizardImage Image { get; set; }
    }

    private List<WizardPage> m_Pages;
    public List<WizardPage> Pages
	  {
	  	get { return m_Pages; }
	  	set { m_Pages = value; RaisePropertyChanged(() => Pages); }
	  }

    public ICommand LoginCommand
    {
      get
      {
        // Each read returns a new async command that awaits the navigation.
        return new MvxAsyncCommand(async () => await NavigationService.Navigate<LoginViewModel>());
      }
    }

    public ICommand RegisterCommand
    {
      get
      {
        return new MvxAsyncCommand(async () => await NavigationService.Navigate<RegisterViewModel>());
      }
    }

    public WizardViewModel()
    {
      // A constructor cannot await, so this navigation is started without waiting and construction
      // finishes first.
      if (MvvmCross.Mvx.IoCProvider.Resolve<IAuthService>().IsAuthorized())
      {
        NavigationService.Navigate<MainViewModel>();
      }
      else
      {
        this.SetPages();
      }
    }

    private void SetPages()
    {
      // The list order is the order the pages are shown: welcome, timeline, media upload, finish;
      // each page pairs a title key with a text key.
      this.Pages = new List<WizardPage>()
      {
        new WizardPage()
        {
          Title = TextSource.GetText("welcome_title"),
          Text = TextSource.GetText("welcome_text"),
          Image = WizardPage.WizardImage.Logo,
        },
        new WizardPage()
        {
          Title = TextSource.GetText("timeline_title"),
          Text = TextSource.GetText("timeline_text"),
          Image = WizardPage.WizardImage.Timeline,
        },
        new WizardPage()
        {
          Title = TextSource.GetText("media_upload_title"),
          Text = TextSource.GetText("media_upload_text"),
          Image = WizardPage.WizardImage.Mediaupload,
        },
        new WizardPage()
        {
          Title = TextSource.GetText("finish_title"),
          Text = TextSource.GetText("finish_text"),
          Image = WizardPage.WizardImage.Champions,
        }
      };
    }
  }
}

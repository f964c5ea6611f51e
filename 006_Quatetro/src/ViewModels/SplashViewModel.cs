/*
 * Chooses the first screen after the splash when DisplayStartCommand runs. Authorized users go to
 * the main screen. Otherwise the permission wizard is shown on the first run on a device, and the
 * welcome wizard on every later run.
 */
using MvvmCross.Commands;
using System;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Quatetro.ViewModels.Common;
using Enigma.Services.Auth;
using Quatetro.Utils;

namespace Quatetro.ViewModels
{
  public class SplashViewModel : BaseViewModel
  {
		protected readonly IAuthService _authService;

		public ICommand DisplayStartCommand
    {
      get { return new MvxCommand(DisplayStartView); }
    }

		public SplashViewModel(IAuthService authService)
		{
			this._authService = authService;
		}

    private async void DisplayStartView()
    {
      if (this._authService.IsAuthorized())
      {
        await NavigationService.Navigate<MainViewModel>();
      }
      else
      {
        // The flag is stored before navigating, so the permission wizard is shown once even if the
        // user leaves it early.
        if (!Settings.ContactPermissionRequested)
        {
          //store the information that contact permission has already been requested on this device
          Settings.ContactPermissionRequested = true;

          //then, navigate to contact permission wizard
          await NavigationService.Navigate<PermissionWizardViewModel>();
        }

        else
          await NavigationService.Navigate<WizardViewModel>();
      }
    }

  }
}

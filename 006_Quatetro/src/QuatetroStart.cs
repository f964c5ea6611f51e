/*
 * Picks the first screen when the app starts, then records the current app version in settings.
 * Authorization is checked first: it needs both a valid auth state and a profile that can be
 * fetched. After that come a version change, contact sync and the intro-video setting, and the
 * first of these that applies picks the screen. Because the version is saved after navigation, the
 * Update preload runs once per version change. For example, with a stored "1.0" and a running
 * "1.1", the user gets Update, and the next launch sees "1.1" stored and skips it.
 */
using System;
using System.Threading.Tasks;
using Joker;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Enigma.Services.Auth;
using Enigma.Services.Network;
using Quatetro.Services;
using Quatetro.ViewModels;
using Quatetro.Services.Network.Member;
using Quatetro.Domains;
using Joker.Utils;
using MvvmCross;

namespace Quatetro {
	class QuatetroStart : MvxAppStart {
		IAuthService _authService;
		IVersionInfoService _versionService;
		IMemberDataService _memberDataService;

		public QuatetroStart(IMvxApplication application, IMvxNavigationService navigationService)
			: base(application, navigationService) {
			// Services are resolved from the container when the start object is built, so
			// App.Initialize must register them before it registers this class.
			_authService = Mvx.IoCProvider.Resolve<IAuthService>();
			_versionService = Mvx.IoCProvider.Resolve<IVersionInfoService>();
			_memberDataService = Mvx.IoCProvider.Resolve<IMemberDataService>();
		}

		protected override async Task NavigateToFirstViewModel(object hint = null) {
			if (!IsAuthorized()) {
				await NavigationService.Navigate<SplashViewModel>();
			} else if (Quatetro.Utils.Settings.AppVersion != _versionService.AppVersion) {
				await NavigationService.Navigate<PreloadViewModel, PreloadViewModel.InitParameter>(new PreloadViewModel.InitParameter {
					InvokeReason = PreloadViewModel.InvokeReason.Update
				});
			} else if (!Quatetro.Utils.Settings.HasSynchronizedContacts) {
				await NavigationService.Navigate<PreloadViewModel, PreloadViewModel.InitParameter>(new PreloadViewModel.InitParameter {
					InvokeReason = PreloadViewModel.InvokeReason.Login
				});
			} else if (Quatetro.Utils.Settings.AutoPlayIntroVideoEnable) {
				await NavigationService.Navigate<SplashViewModel>();
			} else {
				await NavigationService.Navigate<MainViewModel>();
			}

			// This runs on every branch, including the unauthorized one, so a user who logs in
			// later on this version is not sent to the Update preload.
			Quatetro.Utils.Settings.AppVersion = _versionService.AppVersion;
		}

		/// <summary>
		/// Returns true only if the auth service reports authorized and a forced profile fetch
		/// returns non-null. The fetch blocks on the async call.
		/// </summary>
		private bool IsAuthorized() {
			if (_authService.IsAuthorized()) {
				try {
					return _memberDataService.GetUserProfile(true).GetAwaiter().GetResult() != null;
				} catch (Exception e) {
					// On a failed profile fetch, the error is reported and stored credentials are
					// reset. The first-start and contact-sync flags are also reset, so the user
					// lands on Splash and goes through preload again after logging in.
					Mvx.IoCProvider.Resolve<IErrorApplicationObject>().ReportException(e);

					Enigma.Helpers.Settings.Reset_Credentials();
					Quatetro.Utils.Settings.IsFirstAppStart = true;
					Quatetro.Utils.Settings.HasSynchronizedContacts = false;
				}
			}
			return false;
		}
	}
}

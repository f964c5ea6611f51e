/*
 * Signs a user in from a username and password. A length check comes first. Then, inside
 * ProcessJob's loading block, the code checks the network, registers the device with the
 * credentials, authenticates and navigates to the preload screen with the Login reason.
 * Registration and password recovery go to their own screen or web page. Auth failures are turned
 * into a localized invalid-credentials message.
 */
using Enigma.Exceptions;
using Enigma.Services.Auth;
using Joker.Job;
using Quatetro.Services;
using Quatetro.Services.Network;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Net;
using System.Windows.Input;

namespace Quatetro.ViewModels
{
    public class LoginViewModel : BaseJobViewModel
    {
        private IAuthService m_AuthService;
        private IDeviceInformation m_DeviceInfo;
        private string m_Username;
        private string m_Password;

        public string Username { get => m_Username; set { m_Username = value; RaisePropertyChanged(() => Username); } }
        public string Password { get => m_Password; set { m_Password = value; RaisePropertyChanged(() => Password); } }
        public ICommand LoginCommand { get => new MvxCommand(async () => DoLoginAsync()); }
        public ICommand RegistrationCommand { get => new MvxCommand(() => DoRegister()); }
        public ICommand PasswordForgottenCommand { get => new MvxCommand(() => ForgotPassword()); }

        public LoginViewModel(IAuthService AuthService, IDeviceInformation DeviceInfo)
        {
            m_AuthService = AuthService;
            m_DeviceInfo = DeviceInfo;
        }

        /// <summary>
        /// Both fields need at least three characters; "ab" or an empty value fails before any
        /// network call is made.
        /// </summary>
        private Boolean CredentialsAreTestable()
        {
            return !String.IsNullOrEmpty(m_Password) && m_Password.Length >= 3 &&
                    !String.IsNullOrEmpty(m_Username) && m_Username.Length >= 3;
        }

        private async void DoLoginAsync()
        {
            if (!CredentialsAreTestable())
            {
                base.OnError(new LoginException(base.TextSource.GetText("error_no_credentials")));
                return;
            }

            // TryRegister runs before TryAuth, and navigation happens only after both return
            // without throwing.
            await ProcessJob.InvokeLoadingBlock_Waitable(ProcessingJob.LoadingType.Hold_On_And_Wait, async () =>
            {
                if (!m_AuthService.IsNetworkReachable())
                {
                    throw new Enigma.Exceptions.LocalizedException("no connection available");
                }

                // The device name is HTML-encoded before it is sent; platform, notes, token and
                // the affiliate type are passed as they are.
                await m_AuthService.TryRegister(m_DeviceInfo.Platform, Username, Password, WebUtility.HtmlEncode(m_DeviceInfo.Device), m_DeviceInfo.Notes,
                    (int)DeviceInfo.Affiliate_Types.Quatetro_Champion_Master, m_DeviceInfo.DeviceToken);

                await m_AuthService.TryAuth();
                await NavigationService.Navigate<PreloadViewModel, PreloadViewModel.InitParameter>(new PreloadViewModel.InitParameter()
                {
                    InvokeReason = PreloadViewModel.InvokeReason.Login,
                });
            });
        }

        private async void DoRegister()
        {
            // The registration screen is opened with AutoLogin set to true.
            await NavigationService.Navigate<RegisterViewModel, RegisterViewModel.InitParameter>(new RegisterViewModel.InitParameter()
            {
                AutoLogin = true,
            });
        }

        private void ForgotPassword()
        {
            Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(Quatetro.Utils.Constants.FORGOT_PASSWORD_URL);
        }

        /// <summary>
        /// Any AuthExceptionNew is replaced by a LoginException with the localized
        /// invalid-credentials text; all other errors pass to the base handler unchanged.
        /// </summary>
        public override void OnError(Exception exception)
        {
            if(exception is AuthExceptionNew)
            {
                base.OnError(new LoginException(base.TextSource.GetText("error_invalid_credentials")));
            }
            else
            {
                base.OnError(exception);
            }
        }
    }
}

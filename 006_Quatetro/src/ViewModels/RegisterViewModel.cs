/*
 * Builds the address of the registration page from the request builder's base URL and exposes it
 * for binding. The constructor sets the plain address, and Prepare may then replace it with the
 * auto-login form.
 */
using Echo.Services.Network.Builder;
using MvvmCross;
using MvvmCross.Logging;

namespace Quatetro.ViewModels
{
    using Joker.ViewModels;
    using Quatetro.ViewModels.Common;
    using MvvmCross.ViewModels;

    public class RegisterViewModel : BaseViewModel, IMvxViewModel<RegisterViewModel.InitParameter>
    {
        public class InitParameter : IInitParameter {
            public bool AutoLogin { get; set; }
        }

        /// <summary>
        /// Joined as base URL + "/" + this path; the auto-login form adds the suffix after it.
        /// </summary>
        private const string REGISTRATION_URL = "apiv2/user_register/index";
        private const string AUTO_LOGIN_SUFFIX = "?facebook=1";

        private string m_RegistrationUrl;
        public string RegistrationUrl {
            get { return m_RegistrationUrl; }
            set { m_RegistrationUrl = value; RaisePropertyChanged(() => RegistrationUrl); }
        }

        string m_BaseUrl;

        public RegisterViewModel(IRequestBuilderService builder)
        {
            this.m_BaseUrl = builder.GetBaseUrl();
            this.RegistrationUrl = m_BaseUrl + "/" + REGISTRATION_URL;
        }

        public void Prepare(InitParameter parameter)
        {
            if (parameter.AutoLogin)
            {
                this.DoAutoLogin();
            }
        }

        public void DoAutoLogin()
        {
            // The address is rebuilt from the base URL instead of appending to the current value,
            // so repeated calls never stack the suffix.
            this.RegistrationUrl = m_BaseUrl + "/" + REGISTRATION_URL + AUTO_LOGIN_SUFFIX;
        }
    }
}

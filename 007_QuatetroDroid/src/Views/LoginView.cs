/*
 * Login screen activity that shows a blocking progress spinner while the view model is busy and
 * scrolls the form into view when an input gains or loses focus. OnCreate finds the username and
 * password inputs and makes this activity their focus listener. It then binds IsBusy to the view
 * model's ProcessJob.IsBusy, and only after that builds the progress dialog. Pressing back
 * navigates to the wizard view model instead of closing the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Widget;
using Android.Views;
using Quatetro.Services;
using Quatetro.ViewModels;
using MvvmCross.Binding.BindingContext;
using System;
using Quatetro.ViewModels.Common;
using Android.Text;
using Quatetro.Utils;
using Joker.ViewModels;
using Newtonsoft.Json;
using Android.Telephony;
using Android.Support.V7.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Logging;
using MvvmCross.IoC;

namespace Quatetro.Droid.Views
{
    [Activity(NoHistory = true, WindowSoftInputMode = SoftInput.StateHidden)]
    internal class LoginView : MvxActivity<LoginViewModel>, View.IOnFocusChangeListener
    {
        private ProgressDialog m_ProgressDialog;
        private TextInputEditText m_tbx_Username;
        private TextInputEditText m_tbx_Password;

        /// <summary>
        /// Binding target only: the setter shows or dismisses the dialog, and the getter always
        /// reports false whatever was last set.
        /// </summary>
        public new bool IsBusy
        {
            set
            {
                if (m_ProgressDialog == null) return;

                if (value == true)
                {
                    m_ProgressDialog.Show();
                }
                else
                {
                    m_ProgressDialog.Dismiss();
                }
            }
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Registers the toast notificator as an IoC singleton tied to this activity. Any failure
        /// is reported through IErrorApplicationObject instead of being rethrown, so construction
        /// still completes.
        /// </summary>
        public LoginView()
        {
            try
            {
                Mvx.IoCProvider.ConstructAndRegisterSingleton<Plugin.Toasts.IToastNotificator, Plugin.Toasts.ToastNotification>();
                Plugin.Toasts.ToastNotification.Init(this);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<Joker.Utils.IErrorApplicationObject>().ReportException(new Exception("error while registration of toast notificator", ex));
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            

            SetContentView(Resource.Layout.view_login);
            
            m_tbx_Username = FindViewById<TextInputEditText>(Resource.Id.tbx_username);
            m_tbx_Password = FindViewById<TextInputEditText>(Resource.Id.tbx_password);
            m_tbx_Username.OnFocusChangeListener = this;
            m_tbx_Password.OnFocusChangeListener = this;
            
            

            var set = this.CreateBindingSet<LoginView, LoginViewModel>();
            set.Bind(this).For(p => p.IsBusy).To(vm => vm.ProcessJob.IsBusy);
            set.Apply();

            // Runs after set.Apply. Any IsBusy value pushed while Apply runs therefore meets a
            // null m_ProgressDialog and is dropped by the setter's guard.
            Init_ProgressDialog();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // The dialog is not cancelable, so it is dismissed on pause. A later IsBusy value of
            // true shows it again.
            m_ProgressDialog?.Dismiss();
        }

        public override void OnBackPressed()
        {
            // Does not call base, so back never finishes this activity directly; it navigates to
            // the wizard view model instead.
            ViewModel.NavigationService.Navigate<WizardViewModel>();
        }

        private void Init_ProgressDialog()
        {
            var langService = Mvx.IoCProvider.Resolve<ILangService>();

            // Configured in a local and copied into the field only at the end, so the IsBusy
            // setter sees either null or a fully set-up dialog. Title and message come from
            // ILangService.
            var m_ProgressDialog = new ProgressDialog(this);
            m_ProgressDialog.SetCancelable(false);
            m_ProgressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            m_ProgressDialog.SetTitle(langService.GetText("progress_dialog_title", "LoginViewModel", "Quatetro"));
            m_ProgressDialog.SetMessage(langService.GetText("progress_dialog_text", "LoginViewModel", "Quatetro"));
            this.m_ProgressDialog = m_ProgressDialog;
        }

        private void ScrollUp()
        {
            var scrollView = FindViewById<ScrollView>(Resource.Id.login_scroll);
            var cardView = FindViewById<CardView>(Resource.Id.login_card);

            scrollView.SmoothScrollingEnabled = true;
            // The scroll runs 300 ms later instead of inside the focus callback, and smoothly
            // moves to the card's bottom edge in pixels.
            scrollView.PostDelayed(() =>
            {
                scrollView.SmoothScrollTo(0, cardView.Bottom);
            }, 300);
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            // Reacts to focus being gained and lost alike, because hasFocus is not checked.
            if (v == m_tbx_Password || v == m_tbx_Username)
            {
                ScrollUp();
            }
        }
    }
}

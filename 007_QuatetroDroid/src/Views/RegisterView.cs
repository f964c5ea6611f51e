/*
 * Hosts the registration web page and connects it to the app. The web view client sends links with
 * the app's own schemes to IHandleUrlService and loads every other link in place; the chrome
 * client is given this activity. OnActivityResult hands URIs returned by a started activity to the
 * pending value callback, m_UMA or m_UM depending on the Android version, and clears that callback
 * after one use. Back navigates to the WizardViewModel screen instead of closing the activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.Util;
using Android.Webkit;

using Joker.Droid.Controls;
using Quatetro.Droid.Controls;
using Quatetro.RadarWebService.WebService;
using Quatetro.ViewModels;
using Quatetro.Services;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Navigation;
using Quatetro.Utils;
using Plugin.Toasts;

namespace Quatetro.Droid.Views
{
	/// <summary>
	/// Register view.
	/// </summary>
	[Activity(
		NoHistory = false,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	internal class RegisterView : MvxActivity<RegisterViewModel>
	{
		#region FIELDS

		#endregion

		#region ANDROID METHODS

		public RegisterView() : base()
		{
			try
			{
				// A failure here is reported through IErrorApplicationObject instead of stopping
				// the activity from being created.
				Mvx.IoCProvider.ConstructAndRegisterSingleton<IToastNotificator, ToastNotification>();
				ToastNotification.Init(this);
			}
			catch(Exception ex)
			{
				Mvx.IoCProvider.Resolve<Joker.Utils.IErrorApplicationObject>().ReportException(new Exception("error while registration of toast notificator", ex));
			}
		}

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.register);

			CustomWebView webView = FindViewById<CustomWebView>(Resource.Id.registerWebView);
			InternalWebViewClient webViewClient = new InternalWebViewClient();
			webView.SetWebViewClient(webViewClient);
			webViewClient.UrlClicked += (sender, e) =>
			{
				string link = e.Url;
				if(link.ToLower().StartsWith("wd://") || link.ToLower().StartsWith("wdog://") || link.ToLower().StartsWith("workingdog://"))
				{
					var handleService = Mvx.IoCProvider.Resolve<IHandleUrlService>();
					handleService.NavigateToRequestedUrl(new Uri(e.Url));
				}
				else
				{
					webView.LoadUrl(e.Url);
				}
			};

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            // Page content may run scripts and open windows, but gets no file-system access from
            // any origin.
            webView.Settings.AllowFileAccess = false;
            webView.Settings.AllowFileAccessFromFileURLs = false;
            webView.Settings.AllowUniversalAccessFromFileURLs = false;

            // Appends the device locale's country to the existing agent string, for example "
            // [DE]".
            webView.Settings.UserAgentString += $" [{Java.Util.Locale.Default.Country}]";

            InternalWebChromeClient chromeClient = new InternalWebChromeClient(this);
			webView.SetWebChromeClient(chromeClient);
		}

		public override void OnBackPressed()
		{
			Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<WizardViewModel>();
		}

        #endregion

        #region CUSTOM METHODS

        internal string m_CM;
        internal IValueCallback m_UM, m_UMA;
        static int FCR = 1;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // From Lollipop on, the pending callback takes an array of URIs; older versions take a
            // single URI.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                try
                {
                    Android.Net.Uri[] results = null;
                    // Any result other than OK for request code FCR leaves results null, so the
                    // callback still receives null and is then cleared.
                    if (resultCode == Result.Ok && requestCode == FCR)
                    {
                        if (null == m_UMA)
                        {
                            return;
                        }
                        if (data == null)
                        {
                            // With no intent data the URI stored in m_CM is used; otherwise the
                            // intent's data string is used.
                            if (m_CM != null)
                            {
                                results = new Android.Net.Uri[] { Android.Net.Uri.Parse(m_CM) };
                            }
                        }
                        else
                        {
                            string dataString = data.DataString;
                            if (dataString != null)
                            {
                                results = new Android.Net.Uri[] { Android.Net.Uri.Parse(dataString) };
                            }
                        }
                    }
                    m_UMA?.OnReceiveValue(results);
                    m_UMA = null;
                }
                catch (Exception ex)
                {
                    Mvx.IoCProvider.Resolve<Joker.Utils.IErrorApplicationObject>().ReportException(new Exception("REGISTER_IMAGE_SELECT_ERROR1", ex));
                    // On failure m_CM is dropped and the callback still gets null, so it is not
                    // left waiting.
                    m_CM = null;
                    m_UMA?.OnReceiveValue(null);
                    m_UMA = null;
                }
            }
            else
            {
                if (requestCode == FCR)
                {
                    if (null == m_UM) return;
                    // A cancelled result or missing data delivers null; in every case m_UM is
                    // cleared afterwards.
                    Android.Net.Uri result = data == null || resultCode != Result.Ok ? null : data.Data;
                    m_UM.OnReceiveValue(result);
                    m_UM = null;
                }
            }
        }

        #endregion
    }
}

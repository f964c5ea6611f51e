/*
 * Carries out common device actions by handing implicit intents to whatever app can handle them.
 * ShowWebPage, WriteEmail, ShowLocation, PhoneCall and ShowStore each build an intent and ask
 * AppInstalled whether any activity resolves it. When none does, AppInstalled shows a localized
 * toast and the action returns without starting anything. OpenApp and IsStoreInstalled instead
 * query the package manager of the application context by package name and report the outcome as a
 * bool.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Widget;
using Joker.Utils;
using Quatetro.Services;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Platforms.Android;

namespace Quatetro.Droid.Services
{
    public class CommonActionServiceAndroid : MvxAndroidTask, ICommonActionService
    {
        public void ShowWebPage(string url)
        {
            Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            if (!AppInstalled(browserIntent, "common_action_no_browser_installed"))
                return;

            StartActivity(browserIntent);
        }

        public void WriteEmail(string ToEmail_Address)
        {
            // SENDTO with a bare mailto: URI limits the handlers to email apps, and the recipient
            // goes in the EXTRA_EMAIL array rather than in the URI.
            Intent email = new Intent(Intent.ActionSendto);
            email.SetData(Android.Net.Uri.Parse("mailto:"));
            email.PutExtra(Intent.ExtraEmail, new String[] { ToEmail_Address });
            if (!AppInstalled(email, "common_action_no_email_app_installed"))
                return;

            StartActivity(email);
        }

        public void ShowLocation(string[] Address)
        {
            string join = "";
            // Joins the parts with commas and no spaces; for example {"1 Main St", "Springfield"}
            // becomes "1 Main St,Springfield". A null array makes Count throw
            // ArgumentNullException.
            for (var i = 0; i < Address.Count(); i++)
            {
                if (i != 0)
                    join += ",";

                join += Address[i];
            }
            // geo:0,0 with a q parameter asks the map app to search for the joined text rather
            // than show fixed coordinates, and AppendQueryParameter encodes that text.
            Android.Net.Uri gmmIntentUri = Android.Net.Uri.Parse("geo:0,0").BuildUpon().AppendQueryParameter("q", join).Build();
            Intent mapIntent = new Intent(Intent.ActionView, gmmIntentUri);
            if (!AppInstalled(mapIntent, "common_action_no_map_app_installed"))
                return;

            StartActivity(mapIntent);
        }


        public void PhoneCall(string phone_number)
        {
            // ACTION_DIAL opens the dialer with the number filled in and leaves placing the call
            // to the user, so it needs no call permission.
            Intent phone = new Intent(Intent.ActionDial);
            phone.SetData(Android.Net.Uri.Parse("tel:" + phone_number));
            if (!AppInstalled(phone, "common_action_no_phone_app_installed"))
                return;

            StartActivity(phone);
        }

        private bool AppInstalled(Intent intent, string ErrorLangKey)
        {
            // Both the resolve check and the toast use the top activity known to MvvmCross at the
            // time of the call.
            var context = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (intent.ResolveActivity(context.PackageManager) == null)
            {
                // ErrorLangKey selects the message from the global text source, so each action
                // shows its own text.
                Toast.MakeText(context, GlobalTextSource.GetText(ErrorLangKey), ToastLength.Short).Show();
                return false;
            }
            return true;
        }

        public bool OpenApp(string packageName)
        {
            Context context = Application.Context;
            PackageManager pm = context.PackageManager;
            try
            {
                var intent = pm.GetLaunchIntentForPackage(packageName);
                // A null launch intent means the package is absent or has no launcher entry; the
                // method then returns false without reporting.
                if (intent == null)
                    return false;
                intent.AddCategory(Intent.CategoryLauncher);
                context.StartActivity(intent);
                return true;
            }
            catch (PackageManager.NameNotFoundException e)
            {
                // A lookup failure is reported and falls through to the false below.
                Mvx.IoCProvider.Resolve<IErrorApplicationObject>().ReportException(e);
            }
            return false;
        }

        public bool IsStoreInstalled()
        {
            try
            {
                // Only existence matters here: the returned info is discarded, and a missing
                // package surfaces as NameNotFoundException, which maps to false.
                Android.App.Application.Context.PackageManager.GetApplicationInfo("com.android.vending", 0);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            };
        }

        public void ShowStore()
        {
            // The market URI names this app's own package, so the store opens on this app's
            // listing.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Android.App.Application.Context.PackageName));
            if (!AppInstalled(intent, "common_action_no_store_app_installed"))
                return;
            StartActivity(intent);
        }
        private IMvxLanguageBinder GlobalTextSource
        {
            // Builds a new binder on each access, reading texts of type "global" under "Quatetro".
            get { return new MvxLanguageBinder("Quatetro", "global"); }
        }
    }
}

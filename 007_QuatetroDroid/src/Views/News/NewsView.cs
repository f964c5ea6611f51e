/*
 * Defines two tab screens: a news details screen whose scroll view is its recycler view, and the
 * news feed. The feed's Init finds its recycler view, asks once on first start whether the intro
 * video should autoplay, binds premium hint, video error and scroll-to-top, then selects its tab,
 * resets push groups, runs the rating prompt and checks at most once a day for a newer app
 * version. BaseUrl, fixed in the constructor, prefixes the paths the breed link setters load into
 * image views. OnResume and OnPause look after the tab, visible videos and the version dialog.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using static Quatetro.Domains.Message;
using Quatetro.Droid.Controls;
using Quatetro.Droid.Controls.News;
using Quatetro.Droid.Controls.NewsDetails;
using Quatetro.Droid.Utils;
using Quatetro.Services;
using Quatetro.Services.Network;
using Quatetro.Utils;
using Quatetro.ViewModels.News;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using System;
using System.Linq;
using Joker.Droid.Dialog;
using Joker.ViewModels;

namespace Quatetro.Droid.Views.News
{
    [Activity(NoHistory = false)]
    class NewsDetailsView : PawMenuBaseView<NewsDetailsViewModel>
    {
        public NewsDetailsView() : base(Resource.Layout.NewsDetailsView)
        {
        }

        /// <summary>
        /// Overridden so the base view's ScrollView is the details recycler view.
        /// </summary>
        protected override void FindScrollView()
        {
            ScrollView = FindViewById<NewsDetailsRecyclerView>(Resource.Id.NewsDetailsRecyclerView);
        }
    }

    [Activity(NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    class NewsView : PawMenuBaseView<NewsViewModel>
    {
        /// <summary>
        /// Set only in the constructor; CreateUrl prepends it to every relative path.
        /// </summary>
        protected readonly string BaseUrl;
        protected string m_BreedUmbOrgUrl;
        protected string m_BreedOrgUrl;

        string m_ErrorMessage;
        BindableAlertDialog m_VersionHintDlg;

        public string BreedUmbOrgUrl
        {
            get { return m_BreedUmbOrgUrl; }
            // Stores the value even when empty; only a non-empty path updates the image view with
            // id LinkToUmbOrg.
            set
            {
                m_BreedUmbOrgUrl = value;

                // This may be called prior to the constructor method is called
                if (!string.IsNullOrEmpty(m_BreedUmbOrgUrl))
                {
                    CreateUrl(Resource.Id.LinkToUmbOrg, m_BreedUmbOrgUrl);
                }
            }
        }

        public string BreedOrg
        {
            get { return m_BreedOrgUrl; }
            // Same pattern as BreedUmbOrgUrl, for the image view LinkToBreedOrg.
            set
            {
                m_BreedOrgUrl = value;

                // This may be called prior to the constructor method is called
                if (!string.IsNullOrEmpty(m_BreedOrgUrl))
                {
                    CreateUrl(Resource.Id.LinkToBreedOrg, m_BreedOrgUrl);
                }
            }
        }

        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
            // Bound to the view model's VideoError; the value is only stored here.
            set { m_ErrorMessage = value; }
        }

        public bool ShouldScrollToTop
        {
            // Always false; the property only acts as a binding target that scrolls when set to
            // true.
            get { return false; }
            set
            {
                // False is ignored; true scrolls smoothly to the first item when ScrollView is a
                // NewsRecyclerView, and the null-conditional call skips it otherwise.
                if (value)
                {
                    (ScrollView as NewsRecyclerView)?.SmoothScrollToPosition(0);
                }
            }
        }

        public NewsView() : base(Resource.Layout.NewsView)
        {
            // BaseUrl is chosen once per instance from the API setting; alpha uses the alpha portal
            // host.
            if (Settings.ApiUrl == Settings.Api_Url_Types.Alpha)
                BaseUrl = "https://alpha.portal.example";
            else
                BaseUrl = "https://de.portal.example";
        }

        protected override void Init(Bundle savedInstanceState)
        {
            base.Init(savedInstanceState);

            SupportActionBar.SetDisplayHomeAsUpEnabled(false);

            // OnResume casts this ScrollView to call HandleVisibleVideos, so it has to be assigned
            // here.
            ScrollView = FindViewById<NewsRecyclerView>(Resource.Id.MessageListView);

            // On first AppStart: Sets AutoplayVideos to enabled or not
            if (Settings.IsFirstAppStart)
            {
                OnFirstAppStart();
                // Cleared right after the dialog is shown, not when answered, so the question is
                // asked at most once even if it is dismissed without a choice.
                Settings.IsFirstAppStart = false;
            }

            var bindings = this.CreateBindingSet<NewsView, NewsViewModel>();

            bindings.Bind(this).For(p => p.ShowPremiumHint).To(vm => vm.ShowPremiumHint);
            bindings.Bind(this)
                .For(f => f.ErrorMessage)
                .To(vm => vm.VideoError);

            bindings.Bind(this)
                .For(f => f.ShouldScrollToTop)
                .To(vm => vm.ShouldScrollToTop);

            bindings.Apply();

            SelectOwnTab();

            ResetPushGroups();

            RateMeMaybeAndroid.Run(this);

            CheckForNewVersion();
        }

        /// <summary>
        /// This is async void, so any exception from the reset is caught here and sent to the view
        /// model; uncaught, it would surface on the UI thread.
        /// </summary>
        private async void ResetPushGroups()
        {
            try
            {
                await Mvx.IoCProvider.Resolve<IPushGroupResetService>().ResetUser();
            }
            catch (Exception ex)
            {
                ViewModel.OnError(ex);
            }
        }

        private void OnFirstAppStart()
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetMessage(GetTextGlobal("dlg_video_show_always_on_startup"));
            builder.SetPositiveButton(GetTextGlobal("dlg_yes"), (s, ev) => { Settings.AutoPlayIntroVideoEnable = true; });
            builder.SetNegativeButton(GetTextGlobal("dlg_no"), (s, ev) => { Settings.AutoPlayIntroVideoEnable = false; });
            builder.Create().Show();
        }

        public async void CheckForNewVersion()
        {
            try
            {
                DateTime lastTimeHintWasShown = Settings.LastTimeVersionHintWasShown.ToLocalTime();
                // Throttles to one check per day, converting the stored UTC time to local time
                // first. Last shown at 09:00 yesterday and now 10:00 gives 09:00 today, which is
                // earlier than now, so the check runs.
                if (lastTimeHintWasShown.AddDays(1) < DateTime.Now)
                {
                    string lastVersionNumber = await Mvx.IoCProvider.Resolve<IAppVersionService>().GetLatestVersionNumber();

                    // Returns without updating the timestamp, so the next Init tries again.
                    if (string.IsNullOrEmpty(lastVersionNumber)) return;

                    // Versions compare component by component as numbers, so 1.10.0 is greater
                    // than 1.9.0; a malformed string throws and ends in the catch without updating
                    // the timestamp.
                    Version lastVersion = new Version(lastVersionNumber);
                    Version appVersion = Mvx.IoCProvider.Resolve<IVersionInfoService>().AppVersion;

                    if (lastVersion > appVersion) ShowVersionHintDialog();

                    // Recorded whether or not the dialog was shown, so the version service is also
                    // asked at most once a day.
                    Settings.LastTimeVersionHintWasShown = DateTime.Now.ToUniversalTime();
                }
            }
            catch (Exception ex)
            {
                ViewModel.OnError(ex);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // the code below will be initialized when 
            // OnResume is called after first start/
            SelectOwnTab();

            (ScrollView as NewsRecyclerView).HandleVisibleVideos();
        }

        protected override void OnPause()
        {
            // The dialog is hidden and its reference dropped before the base pause, so it is not
            // kept across the pause.
            if (m_VersionHintDlg != null)
            {
                m_VersionHintDlg.Visible = false;
                m_VersionHintDlg = null;
            }

            base.OnPause();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Returns true without adding items, so the options menu stays empty.
            return true;
        }

        /// <summary>
        /// Left empty without calling base, so the back button does nothing on this screen.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        private void ShowVersionHintDialog()
        {
            // Kept in m_VersionHintDlg so OnPause can hide it; setting Visible in the initializer
            // shows it.
            m_VersionHintDlg = new BindableAlertDialog(this.SupportFragmentManager,
                 GetTextGlobal("dlg_version_hint_title"),
                 GetTextGlobal("dlg_version_hint_message"),
                 GetTextGlobal("dlg_cancel"),
                 GetTextGlobal("dlg_version_hint_download"),
                 new MvvmCross.Commands.MvxCommand(() =>
                 {
                     // Do nothing on cancel
                 }),
                 new MvvmCross.Commands.MvxCommand(() =>
                 {
                     var commonActionService = Mvx.IoCProvider.Resolve<ICommonActionService>();
                     // The download command opens the store only when it is installed; otherwise
                     // the tap does nothing.
                     if (commonActionService.IsStoreInstalled())
                     {
                         commonActionService.ShowStore();
                     }
                 }))
            { Visible = true };
        }

        private void CreateUrl(int viewId, string restUrl)
        {
            var urlImage = FindViewById<UniversalImageView>(viewId);
            // Plain concatenation with no separator added: a path of /logo.png yields BaseUrl
            // followed directly by /logo.png.
            urlImage.ImageUrl = BaseUrl + restUrl;
        }
    }
}

using Android.App;
using Android.OS;
using Android.Views;
using Quatetro.Droid.Dialog;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.More
{
    /// <summary>
    /// Settings, opened from the More menu. The video mode and the server are picked in option
    /// dialogs, which hand the choice to the view model's commands.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class SettingsView : PawMenuBaseView<SettingsViewModel>
    {
        public SettingsView() : base(Resource.Layout.settings_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<View>(Resource.Id.settings_video_mode).Click += (sender, e) =>
                new VideoPlayModeDialog { Command = ViewModel.SwitchVideoPlayModeCommand }.Show(SupportFragmentManager, "video_play_mode");
            FindViewById<View>(Resource.Id.settings_api_url).Click += (sender, e) =>
                new ApiUrlDialog { SwitchApiUrlCommand = ViewModel.SwitchApiUrlCommand }.Show(SupportFragmentManager, "api_url");
        }
    }
}

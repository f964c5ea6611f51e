using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MvvmCross;
using Quatetro.Droid.Global;
using Quatetro.Droid.Services;
using Quatetro.Droid.Utils;
using Quatetro.Services;
using Quatetro.Utils;
using Quatetro.ViewModels.Radar;
using RadarGame;
using RadarGame.Scenes;

namespace Quatetro.Droid.Views.Radar
{
    /// <summary>
    /// Radar tab of the paw menu. It hosts the radar (RadarMembersFragment) and the members list
    /// (MembersListFragment) in its content frame, switched by two tabs under the location header.
    /// It fetches the members around the user through the view model and tells the fragments
    /// through its events, which they subscribe while resumed.
    /// </summary>
    [Activity(NoHistory = false
        , LaunchMode = Android.Content.PM.LaunchMode.SingleTop
        , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class RadarView : PawMenuBaseView<RadarViewModel>
    {
        public delegate void RadarEventHandler(object sender);

        #region Events
        /// <summary>
        /// Raised after members were fetched; the fragments redraw from the stored members.
        /// </summary>
        public event RadarEventHandler RefreshRadarEvent;
        /// <summary>
        /// Raised when the user swipes down the location header, before the refresh starts.
        /// </summary>
        public event RadarEventHandler TopRefreshRadarEvent;
        /// <summary>
        /// Raised after the filter or the location changed and the members were fetched again; the
        /// radar closes its member list and redraws.
        /// </summary>
        public event RadarEventHandler ReloadRadarDataEvent;
        public event RadarEventHandler BackgroundChangeEvent;
        public event RadarEventHandler DeactivateRadarEvent;
        public event RadarEventHandler ActivateRadarEvent;
        #endregion

        #region Members
        private const string TAG = "RadarView";
        private const string SavedTabKey = "__savedRadarTab";
        /// <summary>
        /// Request code of the location permission; GpsLocator asks with the same one.
        /// </summary>
        private const int LocationPermissionRequestCode = GpsLocator.RequestLocationId;

        /// <summary>
        /// The view model of the radar on screen, for the fragments that report errors through it.
        /// </summary>
        public static RadarViewModel RADAR_VIEW_MODEL;
        private static WeakReference<RadarView> s_Current;

        public bool IS_RADAR_REFRESHING;
        /// <summary>
        /// Set when the radar tab is selected as this screen opens; the radar's first load
        /// refreshes it and clears it.
        /// </summary>
        public bool IS_RADAR_TAB_SELECTED;
        /// <summary>
        /// Set when the radar tab is selected again later; the radar's next load refreshes it and
        /// clears it.
        /// </summary>
        public bool IS_LOAD_RADAR;

        private TabLayout m_TabLayout;
        private TabLayout.Tab m_RadarTab;
        private TabLayout.Tab m_ListTab;
        private bool m_IgnoreOnSelect;
        private TextView m_LocationHeader;
        private float m_HeaderTouchDownY;
        private bool m_ReloadOnResume;
        private LocationUpdatedReceiver m_LocationUpdatedReceiver;

        private enum RadarMenu
        {
            Filter = 1,
            Location,
            Background,
            RadarOff,
            RadarOn
        }
        #endregion

        #region Construction
        public RadarView() : base(Resource.Layout.FragmentRadar)
        {
            // Location permission results (code 0) are handled here, not by the common
            // permission bridge of the base view.
            m_PermissionRequestCode = -1;
        }
        #endregion

        #region Controller Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RADAR_VIEW_MODEL = ViewModel;
            s_Current = new WeakReference<RadarView>(this);
            m_LocationUpdatedReceiver = new LocationUpdatedReceiver(this);

            SupportActionBar?.SetDisplayHomeAsUpEnabled(false);
            // Asked once per screen, so a refusal is not asked again on every resume.
            Settings.IsLocationGranted = UtilityDroid.GetInstance().CheckLocationPermission(this);
            if (!Settings.IsLocationGranted && !Settings.IsRadarDeactivated)
            {
                RequestLocationPermission();
            }

            m_LocationHeader = FindViewById<TextView>(Resource.Id.radar_tv_location);
            m_LocationHeader.Touch += LocationHeader_Touch;

            m_TabLayout = FindViewById<TabLayout>(Resource.Id.radar_tabLayout);
            m_RadarTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_radar"));
            m_ListTab = m_TabLayout.NewTab().SetText(ViewModel.TextSource.GetText("tab_list"));
            m_TabLayout.AddTab(m_RadarTab);
            m_TabLayout.AddTab(m_ListTab);
            m_TabLayout.SetOnTabSelectedListener(this);

            // The tabs stay disabled while the radar loads; the radar enables them once resumed.
            DisableBottomTabs();

            if (savedInstanceState == null)
            {
                IS_RADAR_TAB_SELECTED = true;
                ViewModel.NavigationService.Navigate<RadarMembersViewModel>();
            }
            else
            {
                // The fragment on screen was restored with the activity; selecting its tab must
                // not navigate again.
                m_IgnoreOnSelect = true;
                m_TabLayout.GetTabAt(savedInstanceState.GetInt(SavedTabKey)).Select();
                m_IgnoreOnSelect = false;
            }

            // A deactivation that could not be sent earlier is retried.
            if (Settings.DeactivateRadarReqQueueCount > 0)
            {
                StartService(new Intent(this, typeof(RadarDeactivateRequestService)));
            }

            UpdateLocationHeader();
            RefreshOnCreate();
        }

        protected override void OnResume()
        {
            base.OnResume();

            RegisterReceiver(m_LocationUpdatedReceiver, new IntentFilter(ConstantsDroid.BROADCAST_INTENT_FILTER_ACTION_LOCATION_UPDATED));
            // The permission may have been changed in the system settings meanwhile.
            Settings.IsLocationGranted = UtilityDroid.GetInstance().CheckLocationPermission(this);

            // Back from the filter or the location picker: the members are fetched for the new
            // settings.
            var app = Application as App;
            if (m_ReloadOnResume || (app != null && app.IsSetLocationManually))
            {
                m_ReloadOnResume = false;
                if (app != null)
                {
                    app.IsSetLocationManually = false;
                }
                ReloadRadarData();
            }
        }

        protected override void OnPause()
        {
            UnregisterReceiver(m_LocationUpdatedReceiver);
            base.OnPause();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (m_TabLayout != null && outState != null)
                outState.PutInt(SavedTabKey, m_TabLayout.SelectedTabPosition);

            base.OnSaveInstanceState(outState);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == LocationPermissionRequestCode)
            {
                Settings.IsLocationGranted = UtilityDroid.GetInstance().CheckLocationPermission(this);
                if (Settings.IsLocationGranted && !Settings.IsRadarDeactivated)
                {
                    ActivateRadar(true);
                }
            }
        }

        public override void OnTabReselected(TabLayout.Tab tab)
        {
            if (tab == m_RadarTab || tab == m_ListTab)
                return;

            base.OnTabReselected(tab);
        }

        public override void OnTabSelected(TabLayout.Tab tab)
        {
            if (tab == m_RadarTab || tab == m_ListTab)
            {
                if (m_IgnoreOnSelect)
                    return;

                if (tab == m_RadarTab)
                {
                    IS_LOAD_RADAR = true;
                    ViewModel.NavigationService.Navigate<RadarMembersViewModel>();
                }
                else
                {
                    ViewModel.NavigationService.Navigate<MembersListViewModel>();
                }
                return;
            }

            base.OnTabSelected(tab);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(0, (int)RadarMenu.Filter, 0, new Java.Lang.String(ViewModel.TextSource.GetText("menu_filter")));
            menu.Add(0, (int)RadarMenu.Location, 0, new Java.Lang.String(ViewModel.TextSource.GetText("menu_location")));
            menu.Add(0, (int)RadarMenu.Background, 0, new Java.Lang.String(ViewModel.TextSource.GetText("menu_background")));
            if (Settings.IsRadarDeactivated)
                menu.Add(0, (int)RadarMenu.RadarOn, 0, new Java.Lang.String(ViewModel.TextSource.GetText("menu_radar_on")));
            else
                menu.Add(0, (int)RadarMenu.RadarOff, 0, new Java.Lang.String(ViewModel.TextSource.GetText("menu_radar_off")));
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case (int)RadarMenu.Filter:
                    // The view model opens the filter only while the radar is active.
                    m_ReloadOnResume = !UtilityQuatetro.SharedInstance.ShouldRadarDeactivated();
                    ViewModel.ShowFilter();
                    return true;
                case (int)RadarMenu.Location:
                    ViewModel.ShowLocationPicker();
                    return true;
                case (int)RadarMenu.Background:
                    GameScene.CounterForBackground = (GameScene.CounterForBackground + 1) % 3;
                    BackgroundChangeEvent?.Invoke(this);
                    return true;
                case (int)RadarMenu.RadarOff:
                    DeactivateRadarByUser();
                    return true;
                case (int)RadarMenu.RadarOn:
                    if (UtilityDroid.GetInstance().CheckLocationPermission(this))
                        ActivateRadar(true);
                    else
                        RequestLocationPermission();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Shows the place the radar is centred on in the header of the radar on screen: the
        /// picked or resolved place, else the last one stored, else "current location". Nothing
        /// changes while the radar is deactivated, whose header shows that instead.
        /// </summary>
        public static void UpdateLocationHeader()
        {
            RadarView view = null;
            if (s_Current == null || !s_Current.TryGetTarget(out view) || view.m_LocationHeader == null)
                return;
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                return;

            string location = (view.Application as App)?.UserLocation;
            if (string.IsNullOrEmpty(location))
                location = Settings.UserLastLocation;
            if (string.IsNullOrEmpty(location))
                location = Mvx.IoCProvider.Resolve<ILangService>().GetText("current_location", "LocationSelectViewModel", "Quatetro");

            view.RunOnUiThread(() => view.m_LocationHeader.Text = location);
        }

        public void SetRadarDeactivatedHeader(string text)
        {
            RunOnUiThread(() =>
            {
                if (m_LocationHeader != null)
                    m_LocationHeader.Text = text;
            });
        }

        /// <summary>
        /// The position the radar is centred on: the place picked in the location picker, else
        /// the user's last known position. A latitude of 0 means no position is known yet.
        /// </summary>
        public LatLng GetUserLatLong()
        {
            if (Settings.RadarLatFilter != 0)
            {
                return new LatLng(Settings.RadarLatFilter, Settings.RadarLongFilter);
            }

            if (!string.IsNullOrEmpty(Settings.UserLastLat) && !string.IsNullOrEmpty(Settings.UserLastLong))
            {
                return new LatLng(UtilityDroid.GetInstance().ConvertStringToDouble(Settings.UserLastLat),
                                  UtilityDroid.GetInstance().ConvertStringToDouble(Settings.UserLastLong));
            }

            var app = Application as App;
            return app != null ? new LatLng(app.lat, app.lng) : new LatLng(0, 0);
        }

        /// <summary>
        /// Fetches the members around GetUserLatLong through the view model, which stores them
        /// for the fragments; skipped while a refresh runs, while the radar is deactivated or while
        /// no position is known. With showAnimation the centre dog pulses until the radar has
        /// redrawn, and errors are shown (the silent auto refresh passes false). With
        /// notifyFragments RefreshRadarEvent is raised afterwards, whatever the result.
        /// </summary>
        public async Task RefreshRadarData(bool showAnimation, bool notifyFragments)
        {
            if (IS_RADAR_REFRESHING || UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                return;

            LatLng latLng = GetUserLatLong();
            if (latLng.Latitude == 0.0)
                return;

            IS_RADAR_REFRESHING = true;
            try
            {
                DisableBottomTabs();
                if (showAnimation)
                {
                    CompassGameLayer.GetCompass()?.StartCenterDogAnimation();
                }

                ViewModel.ShouldShowError = showAnimation;
                await ViewModel.GetRadarMembers(latLng.Latitude, latLng.Longitude);
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "RefreshRadarData", ex.Message);
            }
            finally
            {
                IS_RADAR_REFRESHING = false;
                EnableBottomTabs();
            }

            if (notifyFragments)
            {
                RefreshRadarEvent?.Invoke(this);
            }
            else if (showAnimation)
            {
                CompassGameLayer.GetCompass()?.StopCenterDogAnimation();
            }
        }

        public void EnableBottomTabs()
        {
            SetTabsEnabled(true);
        }

        /// <summary>
        /// Turns the radar on again (centre dog tapped, menu or location permission granted):
        /// the compass, location updates and the auto refresh restart, and with refreshRadar the
        /// members are fetched at once.
        /// </summary>
        public async void ActivateRadar(bool refreshRadar)
        {
            try
            {
                Settings.IsRadarDeactivated = false;
                Settings.IsLocationGranted = UtilityDroid.GetInstance().CheckLocationPermission(this);
                if (!Settings.IsLocationGranted)
                    return;

                CompassGameLayer.GetCompass()?.ActivateRadar();
                UpdateLocationHeader();
                (Application as App)?.StartGPS(this);
                ActivateRadarEvent?.Invoke(this);
                InvalidateOptionsMenu();

                if (refreshRadar)
                {
                    IS_RADAR_REFRESHING = false;
                    await RefreshRadarData(true, true);
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "ActivateRadar", ex.Message);
            }
        }
        #endregion

        #region Private methods
        private async void RefreshOnCreate()
        {
            await RefreshRadarData(true, true);
        }

        private async void ReloadRadarData()
        {
            IS_RADAR_REFRESHING = false;
            await RefreshRadarData(false, false);
            // The list listens to refreshes only; the radar is told to close its member list too.
            if (m_TabLayout != null && m_TabLayout.SelectedTabPosition == 1)
                RefreshRadarEvent?.Invoke(this);
            else
                ReloadRadarDataEvent?.Invoke(this);
        }

        /// <summary>
        /// Turns the radar off on the server through the view model. Offline the request is
        /// queued for RadarDeactivateRequestService, which sends it once the network is back. A
        /// declined or failed request is reported by the view model and leaves the radar on.
        /// </summary>
        private async void DeactivateRadarByUser()
        {
            try
            {
                if (UtilityDroid.IsNetworkAvailable(this))
                {
                    if (!await ViewModel.DeactivateRadar())
                        return;
                }
                else
                {
                    Settings.DeactivateRadarReqQueueCount = Settings.DeactivateRadarReqQueueCount + 1;
                    StartService(new Intent(this, typeof(RadarDeactivateRequestService)));
                }

                Settings.IsRadarDeactivated = true;
                (Application as App)?.StopGPS();
                CompassGameLayer.GetCompass()?.DeactivateRadar();
                DeactivateRadarEvent?.Invoke(this);
                SetRadarDeactivatedHeader(Mvx.IoCProvider.Resolve<ILangService>().GetText("radar_deactivated", "global", "Quatetro"));
                InvalidateOptionsMenu();
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "DeactivateRadarByUser", ex.Message);
            }
        }

        /// <summary>
        /// A downward swipe on the header refreshes the radar like its pull-down: the radar is
        /// reset, the members fetched, and a fresh location fix is requested, whose broadcast
        /// refreshes once more.
        /// </summary>
        private async void LocationHeader_Touch(object sender, View.TouchEventArgs e)
        {
            e.Handled = true;
            if (e.Event == null)
                return;

            if (e.Event.Action == MotionEventActions.Down)
            {
                m_HeaderTouchDownY = e.Event.GetY();
            }
            else if (e.Event.Action == MotionEventActions.Up
                     && e.Event.GetY() - m_HeaderTouchDownY >= UtilityDroid.GetInstance().ConvertDpToPx(48))
            {
                TopRefreshRadarEvent?.Invoke(this);
                await RefreshRadarData(true, true);
                if (!UtilityQuatetro.SharedInstance.ShouldRadarDeactivated() &&
                    UtilityDroid.GetInstance().CheckLocationPermission(this))
                {
                    StartService(new Intent(this, typeof(SyncLocationService)));
                }
            }
        }

        private void RequestLocationPermission()
        {
            ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation }, LocationPermissionRequestCode);
        }

        private void DisableBottomTabs()
        {
            SetTabsEnabled(false);
        }

        private void SetTabsEnabled(bool enable)
        {
            RunOnUiThread(() =>
            {
                TabLayoutUtils.EnableTabs(PawMenu?.TabLayout, enable);
                TabLayoutUtils.EnableTabs(m_TabLayout, enable);
            });
        }

        /// <summary>
        /// SyncLocationService reports whether it stored a new position: then the members are
        /// fetched for it, otherwise the fragments just redraw.
        /// </summary>
        private async void OnLocationUpdated(bool locationUpdated)
        {
            if (locationUpdated)
            {
                await RefreshRadarData(false, true);
            }
            else
            {
                RefreshRadarEvent?.Invoke(this);
            }
        }
        #endregion

        private class LocationUpdatedReceiver : BroadcastReceiver
        {
            private readonly RadarView m_View;

            public LocationUpdatedReceiver(RadarView view)
            {
                m_View = view;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // Registered for SyncLocationService's action only.
                m_View.OnLocationUpdated(intent != null && intent.GetBooleanExtra(ConstantsDroid.BUNDLE_EXTRAS_LOCATION_UPDATED_KEY_NAME, false));
            }
        }
    }
}

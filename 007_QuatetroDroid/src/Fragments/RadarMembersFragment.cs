/*
 * Drives the radar screen. A CocosSharp game view draws nearby members around the user, and a seek
 * bar sets how many of the nearest ones are shown. When the game view is created, LoadGame starts
 * the game layer with this fragment as its callback and runs the first RefreshRadar. After that,
 * refreshes come from activity events, location events and a 60-second timer, and they run only
 * while the radar is not deactivated and the touched-member list is hidden. Each refresh fetches
 * members through the view model, works out each member's distance and bearing in SetDistanceUnit,
 * and passes the list to the compass layer. It then restores the slider from a saved ratio.
 * Accelerometer and magnetometer readings rotate the radar to the device heading. OnResume and
 * OnPause subscribe and unsubscribe the same handlers as a pair.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using OpenTK.Platform.Android;
using CocosSharp;
using Android.Gms.Maps.Model;
using MvvmCross;
using Android.Hardware;

using Joker.Droid.Controls;

using Quatetro.Droid.Dialog;
using Quatetro.Droid.Global;
using Quatetro.Droid.Services;
using Quatetro.Droid.Utils;
using Quatetro.Droid.Views.Radar;
using Quatetro.Domains;
using Quatetro.RadarWebService.WebService;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Radar;
using RadarGame;
using Quatetro.Services;
using Quatetro.RadarWebService.ResponseModel;

namespace Quatetro.Droid.Fragments
{
    /// <summary>
    /// Shows this fragment for RadarViewModel inside content_frame, and pops the back stack
    /// inclusively. Register gives the class a fixed Java name so Android can find it.
    /// </summary>
    [MvxFragmentPresentation(typeof(RadarViewModel), Resource.Id.content_frame, popBackStackImmediateFlag: MvxPopBackStack.Inclusive)]
    [Register("quatetro.droid.fragments.RadarMembersFragment")]
    public class RadarMembersFragment : BaseFragment<RadarMembersViewModel>, ISensorEventListener, SeekBar.IOnSeekBarChangeListener, RadarGame.Listener.IActionCallbackRadarGame, Java.Lang.IRunnable
    {
        /// <summary>
        /// Log tag passed to the error logger by most catch blocks in this class.
        /// </summary>
        private static String TAG = "RadarMembersFragment";

        /// <summary>
        /// Bindable member list. Its items come from ViewModel.SelectedMembers.
        /// </summary>
        private MvxBindableLinearLayout m_MembersList;
        /// <summary>
        /// Horizontal list of touched members. While it is Visible, refreshes, slider steps and
        /// AddItems/RemoveItems are skipped, so its visibility works as a mode flag.
        /// </summary>
        private HorizontalScrollView m_ScrollViewMemberList;
        private SeekBar m_SeekBar;
        /// <summary>
        /// Holds the seek bar and the plus/minus buttons. It is hidden and shown together with
        /// m_TvResultValue as the "bottom container".
        /// </summary>
        private LinearLayout m_ContainerSeekBar;
        private TextView m_TvResultValue;
        private ImageView m_BtnPlus;
        private ImageView m_BtnMinus;
        /// <summary>
        /// Set in Init and again by LoadGame from the ViewCreated sender. It is cleared in
        /// OnDestroy.
        /// </summary>
        private CCGameView m_GameView = null;
        /// <summary>
        /// Parent of the game view. Only its visibility is changed, to hide the radar while the
        /// game view resumes.
        /// </summary>
        private RelativeLayout containerGame;
        private SensorManager sensorManager = null;
        /// <summary>
        /// Latest accelerometer and magnetometer samples. OnSensorChanged overwrites them on a
        /// worker thread, and GetRotationMatrix needs both to compute a heading.
        /// </summary>
        private readonly float[] m_AccelerometerReading = new float[3];
        private readonly float[] m_MagnetometerReading = new float[3];
        /// <summary>
        /// Output buffers that SensorManager.GetRotationMatrix and GetOrientation reuse on every
        /// sensor event.
        /// </summary>
        private readonly float[] m_RotationMatrix = new float[9];
        private readonly float[] m_OrientationAngles = new float[3];
        /// <summary>
        /// Filter dialog shown while the seek bar is dragged. It is null whenever the dialog is not
        /// on screen.
        /// </summary>
        private RadarFilterDialog m_dialog = null;
        /// <summary>
        /// User position as a CCPoint with latitude in X and longitude in Y. It is the reference
        /// point SetDistanceUnit uses for bearings, so it must be set first.
        /// </summary>
        private CCPoint mUserLocation;
        /// <summary>
        /// Members from the latest refresh. Many seek-bar methods index into it or read its Count.
        /// </summary>
        private List<RadarMember> m_ListRadarMembers;
        /// <summary>
        /// Auto-refresh gate. The timer and RadarView_RefreshEvent skip refreshing while it is
        /// false. Dragging the slider, pinch zoom and the touched-member list set it false, and the
        /// matching end or hide call sets it back to true.
        /// </summary>
        private Boolean m_ShouldStartAutoRefresh = true;
        /// <summary>
        /// Largest and smallest member distance from the last SetDistanceUnit run. They are passed
        /// to the compass layer so it can scale positions.
        /// </summary>
        private Double m_RadarRadius = 0;
        private Double m_MinDistance = 0;
        /// <summary>
        /// Created in Init on the UI thread, so posted runnables run there. It delays Run after a
        /// touch.
        /// </summary>
        private Handler m_Handler = null;
        private List<RadarMember> m_MembersListTouched;
        /// <summary>
        /// Progress at the start of a drag. It is recorded but not read anywhere in this class.
        /// </summary>
        private int m_LastProgress = 0;
        /// <summary>
        /// One-shot 60-second timer that OnTimedEvent re-arms after each run. It is created in
        /// SettingRefreshRadarTimer and disposed in StopRefreshRadarTimer.
        /// </summary>
        private System.Timers.Timer m_RefreshRadarTimer;
        private int m_DeviceDensity = 0;
        /// <summary>
        /// True from Init until the first LoadGame pass finishes. It tells OnResume not to resume
        /// the game view itself, and tells LoadGame to show the view and do the first refresh.
        /// </summary>
        private Boolean m_LoadGameNew = false;
        /// <summary>
        /// Heading in degrees at the last radar rotation. A new reading rotates the radar only if
        /// it differs from this by more than MINIMUM_DEGREE_FOR_ROTATION.
        /// </summary>
        private double m_LastAzimuth = 0;
        /// <summary>
        /// Separate handler for the delayed activate-radar action, so it does not share a queue
        /// with m_Handler touch runnables.
        /// </summary>
        private Handler m_ActivateRadarHandler = null;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call runs for its side effects, and its return value is dropped. The view
            // comes from BindingInflate so that MvvmCross bindings in the layout are wired to the
            // view model.
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.FragmentRadarMember, null);
            Init(view);
            return view;
        }

        /// <summary>
        /// Async void, so awaits inside return control to Android early. The finally block still
        /// re-enables the bottom tabs, even if setup throws.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            // Register this as a sensor event listener.
            try
            {
                // Both sensors go to the same listener. OnSensorChanged tells them apart by sensor
                // type.
                sensorManager.RegisterListener(this,
                    sensorManager.GetDefaultSensor(SensorType.Accelerometer),
                    SensorDelay.Normal);
                sensorManager.RegisterListener(this,
                    sensorManager.GetDefaultSensor(SensorType.MagneticField),
                    SensorDelay.Normal);

                // Each handler attached here is removed in OnPause. Without that pairing, every
                // resume would add one more subscription and events would fire several times.
                m_SeekBar.SetOnSeekBarChangeListener(this);
                ((RadarView)Activity).TopRefreshRadarEvent += RadarView_TopRefreshEvent;
                ((RadarView)Activity).RefreshRadarEvent += RadarView_RefreshEvent;
                ((RadarView)Activity).ReloadRadarDataEvent += RadarView_ReloadDataEvent;
                ((RadarView)Activity).BackgroundChangeEvent += RadarView_BackgroundChangeEvent;
                ((RadarView)Activity).DeactivateRadarEvent += RadarView_DeactivateRadarEvent;
                ((RadarView)Activity).ActivateRadarEvent += RadarView_ActivateRadarEvent;
                (Activity.Application as App).LocationEvent += App_LocationEvent;

                // Runs only on later resumes. On the first resume m_LoadGameNew is still true, and
                // LoadGame resumes the game view instead.
                if (m_GameView != null && !m_LoadGameNew)
                {
                    // A loading dialog covers the resume delay only when no member sprites are
                    // drawn, either because the radar is deactivated or the list is empty.
                    // Otherwise the old radar would just blink.
                    if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated() || !IsMembersExist())
                    {
                        ILangService m_LangService = Mvx.IoCProvider.Resolve<ILangService>();
                        UtilityDroid.GetInstance().ShowProgDialog(Activity, m_LangService.GetText("loading",
                                                                                    "global",
                                                                                    "Quatetro"));
                    }

                    // The game view stays hidden until it has resumed, after
                    // GAME_VIEW_RESUME_DELAY_TIME_SPAN.
                    HideRadarGameView();
                    HideBottomContainer();

                    await Task.Delay(ConstantsDroid.GAME_VIEW_RESUME_DELAY_TIME_SPAN).ContinueWith((task) =>
                    {
                        m_GameView.Resume();
                    });

                    // Shown again only if the resume actually left the view unpaused.
                    if (m_GameView.Paused == false)
                    {
                        ShowRadarGameView();
                    }

                    if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated() || !IsMembersExist())
                    {
                        UtilityDroid.GetInstance().HideProgressDialog();
                    }
                }

                // Returning from somewhere other than a member detail screen resets the radar to
                // its normal state: no selection, normal scale, and the slider shown instead of
                // the touched list.
                if (CompassGameLayer.GetCompass() != null && !ViewModel.ShowMemberViewModel)
                {
                    HideBottomList();
                    ShowBottomContainer();
                    CompassGameLayer.GetCompass().UnselectMembers();
                    CompassGameLayer.GetCompass().ScaleNormalRadar();
                }

                // Cleared after the check above, so the next resume acts on a fresh flag.
                ViewModel.ShowMemberViewModel = false;

                // The timer and GPS start only while the radar is active. When the radar is
                // re-enabled later, RadarView_ActivateRadarEvent starts the timer.
                if (!UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                {
                    SettingRefreshRadarTimer();
                    (Activity.Application as App).StartGPS(Activity);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the finally block still runs.
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "OnResume", ex.Message);
            }
            finally
            {
                ((RadarView)Activity).EnableBottomTabs();
            }
        }

        /// <summary>
        /// Fixed cache tag for this fragment, returned to the base class.
        /// </summary>
        public override string UniqueImmutableCacheTag
        {
            get
            {
                return "RadarMemberFragment";
            }
        }

        /// <summary>
        /// Undoes OnResume. It stops GPS, the sensors and the timer, pauses the game view, and
        /// detaches every handler that OnResume attached.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            (Activity.Application as App).StopGPS();
            // Be sure to unregister the sensor when the activity pauses.
            try
            {
                // With no arguments, this unregisters the listener from both the accelerometer and
                // the magnetometer.
                sensorManager.UnregisterListener(this);
                m_SeekBar.SetOnSeekBarChangeListener(null);
                if (m_GameView != null)
                {
                    m_GameView.Pause();
                }
                ((RadarView)Activity).TopRefreshRadarEvent -= RadarView_TopRefreshEvent;
                ((RadarView)Activity).RefreshRadarEvent -= RadarView_RefreshEvent;
                ((RadarView)Activity).ReloadRadarDataEvent -= RadarView_ReloadDataEvent;
                ((RadarView)Activity).BackgroundChangeEvent -= RadarView_BackgroundChangeEvent;
                ((RadarView)Activity).DeactivateRadarEvent -= RadarView_DeactivateRadarEvent;
                ((RadarView)Activity).ActivateRadarEvent -= RadarView_ActivateRadarEvent;
                (Activity.Application as App).LocationEvent -= App_LocationEvent;
                // Stops and disposes the timer, so a pending OnTimedEvent cannot start a refresh
                // while the fragment is paused.
                StopRefreshRadarTimer();
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "OnPause", ex.Message);
            }
        }

        /// <summary>
        /// Clears view-model data and the activity's refreshing flag, so a new radar fragment does
        /// not see a refresh as still running.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel.ClearData();

            ((RadarView)Activity).IS_RADAR_REFRESHING = false;
            try
            {
                if (m_GameView != null)
                {
                    // Detaches LoadGame before the view reference is dropped, so a later
                    // ViewCreated does not call into this fragment.
                    m_GameView.ViewCreated -= LoadGame;

                    m_GameView = null;
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "OnDestroy", ex.Message);
            }
        }

        /// <summary>
        /// This method performs radar refresh tasks
        /// </summary>
        private async Task RefreshRadar(Boolean showAnimation)
        {
            // Every step after an await checks again that the radar is still active and the
            // touched list still hidden. Either can change while the fetch or the distance work
            // runs.
            try
            {
                if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                {
                    return;
                }

                // While the user is looking at touched members, the radar is left as it is so
                // their selection is kept.
                if (IsMembersListVisible())
                {
                    return;
                }

                // A latitude of exactly 0.0 is treated as "no fix yet", and the refresh is
                // skipped.
                LatLng currentLatLng = ((RadarView)Activity).GetUserLatLong();
                if (currentLatLng.Latitude == 0.0)
                {
                    return;
                }

                // Not awaited. The reverse geocode runs alongside the member fetch.
                UpdateLocationHeader(currentLatLng.Latitude, currentLatLng.Longitude);

                // The view-model fetch runs on a worker thread, and its result is read from
                // ViewModel.Members afterwards.
                await Task.Run(() =>
               {
                   ViewModel.GetRadarMembers();
               });

                // Empties the list kept from the previous refresh before the reference is
                // replaced.
                if (m_ListRadarMembers != null)
                {
                    m_ListRadarMembers.Clear();
                }

                m_ListRadarMembers = ViewModel.Members;

                // When there are no members, the old sprites are cleared and the slider is hidden,
                // so an empty radar shows no stale members.
                if ((m_ListRadarMembers == null) || (m_ListRadarMembers != null && m_ListRadarMembers.Count == 0))
                {
                    await RemoveAllMembers();
                    HideBottomContainer();

                    return;
                }

                // Must be set before SetDistanceUnit, which works out each member's bearing
                // relative to this point.
                mUserLocation = new CCPoint((float)currentLatLng.Latitude, (float)currentLatLng.Longitude);
                await SetDistanceUnit(currentLatLng.Latitude, currentLatLng.Longitude);

                if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                {
                    return;
                }

                if (IsMembersListVisible())
                {
                    return;
                }

                // Old sprites are removed before SetMembersListSize places the new list.
                await RemoveAllMembers();
                HideBottomContainer();

                if (CompassGameLayer.GetCompass() != null
                    && m_ListRadarMembers != null
                    && m_ListRadarMembers.Count > 0)
                {
                    // Passes the list with the radius and minimum distance from SetDistanceUnit.
                    // The compass layer uses them to lay out sprites around the user's position.
                    await CompassGameLayer.GetCompass().SetMembersListSize(m_ListRadarMembers,
                                                                        m_RadarRadius,
                                                                        m_MinDistance,
                                                                        currentLatLng.Latitude,
                                                                        currentLatLng.Longitude, showAnimation);
                }
                else
                {
                    return;
                }

                // The slider is rebuilt for the new member count, and then the bottom controls
                // come back in non-list mode.
                SetSliderValues();
                HideBottomList();
                ShowBottomContainer();
                CompassGameLayer.GetCompass().ScaleNormalRadar();
                // Records that the data fetched at LastGetRadarMemberTime is now on screen.
                Settings.LastRadarRefreshTime = Settings.LastGetRadarMemberTime;
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "RefreshRadar", ex.Message);
            }
        }

        /// <summary>
        /// This method updates the location header with user current location
        /// </summary>
        private async Task UpdateLocationHeader(Double lati, Double longi)
        {
            // Geocodes only while App.UserLocation is empty. Once a city name is stored, later
            // calls do nothing.
            try
            {
                if ((Activity.Application as App).UserLocation.Equals(string.Empty))
                {
                    // Uses the Google API key from resources for the reverse geocode. The city
                    // name is then taken from the response.
                    ReverseGeoCodeResponseModel address = await WebServiceMethods.GetAddressFromLatLng(lati, longi, Resources.GetString(Resource.String.google_api_key));

                    (Activity.Application as App).UserLocation = UtilityQuatetro.SharedInstance.GetCityNameFromReverseGeoCodeResponse(address);

                    // Saved to Settings as well, so the last known city is kept across sessions.
                    Settings.UserLastLocation = (Activity.Application as App).UserLocation;

                    // The header is a view, so the update is posted to the UI thread after the
                    // awaited web call.
                    Activity.RunOnUiThread(()=>{
                        RadarView.UpdateLocationHeader();
                    });
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "UpdateLocationHeader", ex.Message);
            }
        }

        /// <summary>
        /// This method performs required initialisations
        /// </summary>
        private void Init(View view)
        {
            // Runs from OnCreateView, so the Handlers built here are bound to the UI thread's
            // looper. It shows a loading dialog, and LoadGame hides it when the game view is
            // ready.
            try
            {
                ILangService m_LangService = Mvx.IoCProvider.Resolve<ILangService>();
                UtilityDroid.GetInstance().ShowProgDialog(Activity, m_LangService.GetText("loading",
                                                                            "global",
                                                                            "Quatetro"));
                // Sensor listeners are registered later, in OnResume.
                sensorManager = (SensorManager)Activity.GetSystemService(Context.SensorService);
                m_SeekBar = view.FindViewById<SeekBar>(Resource.Id.radarm_seek_bar);
                m_ContainerSeekBar = view.FindViewById<LinearLayout>(Resource.Id.container_seekbar);
                m_TvResultValue = view.FindViewById<TextView>(Resource.Id.radarm_tv_result_value);
                m_BtnPlus = view.FindViewById<ImageView>(Resource.Id.btn_plus);
                m_BtnMinus = view.FindViewById<ImageView>(Resource.Id.btn_minus);
                // Plus and minus step the slider by six members. AddItems and RemoveItems step it
                // by one.
                m_BtnPlus.Click += OnPlusButtonClick;
                m_BtnMinus.Click += OnMinusButtonClick;
                m_MembersList = view.FindViewById<MvxBindableLinearLayout>(Resource.Id.radarm_bindable_llyt_members_list);
                m_ScrollViewMemberList = view.FindViewById<HorizontalScrollView>(Resource.Id.radarm_scrollview_radar_member_lis_container);
                containerGame = view.FindViewById<RelativeLayout>(Resource.Id.containerGame);
                m_GameView = view.FindViewById<CCGameView>(Resource.Id.radarm_gameView);
                //Play Game
                m_GameView.SetBackgroundColor(Android.Graphics.Color.Transparent);

                // The radar and slider start hidden. LoadGame shows the radar once the view has
                // resumed.
                HideRadarGameView();
                HideBottomContainer();

                // Marks the game as not yet loaded, so OnResume does not resume the view before
                // LoadGame does.
                m_LoadGameNew = true;

                // LoadGame runs when the CocosSharp view has its surface. Until then,
                // CompassGameLayer.GetCompass() may be null.
                m_GameView.ViewCreated += LoadGame;
                m_Handler = new Handler();
                m_ActivateRadarHandler = new Handler();
                RadarView.UpdateLocationHeader();

                // When the radar starts deactivated, the header shows the localized deactivated
                // text.
                if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                {
                    ((RadarView)Activity).SetRadarDeactivatedHeader(m_LangService.GetText("radar_deactivated",
                                                                            "global",
                                                                            "Quatetro"));
                }
            }
            catch (Exception ex)
            {
                // On failure the loading dialog is hidden here, because LoadGame may never run to
                // hide it.
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "Init", ex.Message);
                UtilityDroid.GetInstance().HideProgressDialog();
            }
        }

        /// <summary>
        /// This event is triggered when appliction location get changed
        /// </summary>
        private async void App_LocationEvent(object sender, bool refreshRadarRequired)
        {
            // Location changes are ignored while the radar is deactivated.
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
            {
                return;
            }

            try
            {
                // Clears the activity's refreshing flag first. PullToRefresh and OnTimedEvent also
                // read that flag before asking for a refresh.
                if (refreshRadarRequired)
                {
                    ((RadarView)Activity).IS_RADAR_REFRESHING = false;
                    await ((RadarView)Activity).RefreshRadarData(true, true);
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "App_LocationEvent", ex.Message);
            }
        }

        /// <summary>
        /// This method performs radar auto refresh timer tasks
        /// </summary>
        private void SettingRefreshRadarTimer()
        {
            // No timer is created while the radar is deactivated. RadarView_ActivateRadarEvent
            // calls this again after activation.
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
            {
                return;
            }

            try
            {
                // A new timer is built on each call. With AutoReset false it fires once after
                // 60000 ms (60 s), and OnTimedEvent re-arms it, so the next 60 seconds start
                // counting only after a refresh ends.
                m_RefreshRadarTimer = new System.Timers.Timer();
                m_RefreshRadarTimer.Interval = 60000;
                m_RefreshRadarTimer.AutoReset = false;
                m_RefreshRadarTimer.Elapsed += OnTimedEvent;
                m_RefreshRadarTimer.Enabled = true;
            }
            catch (ObjectDisposedException)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "SettingRefreshRadarTimer",
                "ObjectDisposedException in SettingRefreshRadarTimer");
            }
        }

        /// <summary>
        /// This method stop tasks related radar auto refresh timer 
        /// </summary>
        private void StopRefreshRadarTimer()
        {
            // Safe to call with no timer yet. Disabling, stopping and disposing end both the
            // pending tick and any re-arming.
            try
            {
                if (m_RefreshRadarTimer != null)
                {
                    m_RefreshRadarTimer.Enabled = false;
                    m_RefreshRadarTimer.Stop();
                    m_RefreshRadarTimer.Dispose();
                }
            }
            catch (ObjectDisposedException)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "SettingRefreshRadarTimer",
                "ObjectDisposedException in StopRefreshRadarTimer");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, because System.Timers.Timer raises Elapsed there. The
        /// refresh is skipped while another refresh runs, while auto-refresh is paused, or while
        /// the touched list is open, but the timer is still re-armed.
        /// </summary>
        private async void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!((RadarView)Activity).IS_RADAR_REFRESHING &&
                    m_ShouldStartAutoRefresh && !IsMembersListVisible())
                {
                    await ((RadarView)Activity).RefreshRadarData(false, true);
                }
                // Re-arms the one-shot timer for another 60 seconds, whether or not a refresh ran.
                m_RefreshRadarTimer.Enabled = true;
            }
            catch (ObjectDisposedException)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "SettingRefreshRadarTimer",
               "ObjectDisposedException in OnTimedEvent");
            }
        }

        /// <summary>
        /// This method performs game layer load task 
        /// </summary>
        private void LoadGame(object sender, EventArgs e)
        {
            // Takes the view from the event sender, because this handler runs when the CocosSharp
            // view is ready.
            m_GameView = sender as CCGameView;
            if (m_GameView != null)
            {
                // The radar background height must be set before GameController.Initialize, which
                // registers this fragment as the game's action callback.
                GameCoefficients.RADAR_BG_HEIGHT = GetRadarMaxHeight();
                GameController.Initialize(this, m_GameView);

                Activity.RunOnUiThread(async () =>
               {
                   try
                   {
                       HideRadarGameView();
                       // Resumes the view after the same delay that OnResume uses. A null check
                       // guards against OnDestroy clearing the view during the wait.
                       await Task.Delay(ConstantsDroid.GAME_VIEW_RESUME_DELAY_TIME_SPAN).ContinueWith((task) =>
                        {
                            if (m_GameView != null)
                            {
                                m_GameView.Resume();
                            }
                        });

                       // Only the first load shows the radar and may start a refresh. Later
                       // ViewCreated calls only resume the view.
                       if (m_LoadGameNew)
                       {
                           ShowRadarGameView();
                           m_LoadGameNew = false;

                           // Each activity flag is cleared before it is used, so the first refresh
                           // runs once for whichever flag was set.
                           if (((RadarView)Activity).IS_RADAR_TAB_SELECTED)
                           {
                               ((RadarView)Activity).IS_RADAR_TAB_SELECTED = false;
                               // This method will be performed onResume,
                               //if radar tab is selected by default on radar view activity
                               await RefreshRadar(true);
                           }
                           else if (((RadarView)Activity).IS_LOAD_RADAR)
                           {
                               ((RadarView)Activity).IS_LOAD_RADAR = false;
                               // Refresh with animation for the load-radar flag.
                               await RefreshRadar(true);
                           }
                       }
                   }
                   catch (Exception ex)
                   {
                       UtilityDroid.GetInstance().ShowErrorLog(TAG, "LoadGame", string.Empty + ex.Message);
                   }
                   finally
                   {
                       // The deactivated state and the dialog dismissal are handled in finally, so
                       // they happen even if the refresh throws.
                       if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                       {
                           DeactivateRadar();
                       }

                       UtilityDroid.GetInstance().HideProgressDialog();
                   }
               });
            }
        }

        /// <summary>
        /// This event will performs required tasks when the user swipes down the top header
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void RadarView_TopRefreshEvent(object sender)
        {
            // Pulling the header down returns the radar to its default state. The touched list
            // closes, the slider returns, and the selection and scale are reset.
            HideBottomList();
            ShowBottomContainer();
            if (CompassGameLayer.GetCompass() != null)
            {
                CompassGameLayer.GetCompass().UnselectMembers();
                CompassGameLayer.GetCompass().ScaleNormalRadar();
            }
        }

        /// <summary>
        /// Records the fetch time in milliseconds since 0001-01-01 UTC (ticks divided by
        /// TicksPerMillisecond). RefreshRadar later copies it to LastRadarRefreshTime once drawn.
        /// </summary>
        private async void RadarView_RefreshEvent(object sender)
        {
            Settings.LastGetRadarMemberTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            // Skipped while a member detail view model is showing. The center animation stops even
            // when auto-refresh is paused.
            if (!ViewModel.ShowMemberViewModel)
            {
                if (m_ShouldStartAutoRefresh)
                {
                    await RefreshRadar(true);
                }
                StopCenterDogAnimation();
            }
        }

        /// <summary>
        /// Closes the touched list first, because RefreshRadar returns early while it is visible.
        /// </summary>
        private async void RadarView_ReloadDataEvent(object sender)
        {
            HideBottomList();
            await RefreshRadar(true);
        }

        /// <summary>
        /// Null-safe wrapper, because the compass layer exists only after LoadGame.
        /// </summary>
        private void StopCenterDogAnimation()
        {
            if (CompassGameLayer.GetCompass() != null)
            {
                CompassGameLayer.GetCompass().StopCenterDogAnimation();
            }
        }

        /// <summary>
        /// Changes the background only once both the game scene and the view exist.
        /// </summary>
        private void RadarView_BackgroundChangeEvent(object sender)
        {
            if (RadarGame.Scenes.GameScene.GetInstance() != null && m_GameView != null)
            {
                RadarGame.Scenes.GameScene.GetInstance().ChangeBackground();
            }
        }

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Async void listener. Each event copies the new reading on a worker thread and computes a
        /// heading from both sensors. The radar rotates only when the heading has moved more than
        /// MINIMUM_DEGREE_FOR_ROTATION since the last rotation.
        /// </summary>
        public async void OnSensorChanged(SensorEvent e)
        {
            // Sensor events are ignored while the radar is deactivated.
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
            {
                return;
            }

            try
            {
                var isRotationRequired = false;
                Double mAzimuth = 0;
                await Task.Run(() =>
                       {
                           if (e.Sensor.Type == SensorType.Accelerometer)
                           {
                               // The event's values are copied into a new array, and then into the
                               // stored reading for that sensor type.
                               float[] newReading = new float[3];
                               foreach (var reading in e.Values)
                               {
                                   newReading[e.Values.IndexOf(reading)] = reading;
                               }
                               Array.Copy(newReading, m_AccelerometerReading, m_AccelerometerReading.Length);
                           }
                           else if (e.Sensor.Type == SensorType.MagneticField)
                           {
                               float[] newReading = new float[3];
                               foreach (var reading in e.Values)
                               {
                                   newReading[e.Values.IndexOf(reading)] = reading;
                               }
                               Array.Copy(newReading, m_MagnetometerReading, m_MagnetometerReading.Length);
                           }

                           if (m_AccelerometerReading != null && m_MagnetometerReading != null)
                           {
                               // GetRotationMatrix returns false when it cannot compute a matrix,
                               // and then this event leaves the radar as it is.
                               var gotRotationMatrix = SensorManager.GetRotationMatrix(m_RotationMatrix, null,
                                                                                       m_AccelerometerReading, m_MagnetometerReading);
                               if (gotRotationMatrix)
                               {
                                   float[] orientation = SensorManager.GetOrientation(m_RotationMatrix, m_OrientationAngles);
                                   // Converts the azimuth from radians to degrees, since
                                   // 57.29577951308232 is 180/π. For example, 1.5708 rad is about
                                   // 90°.
                                   mAzimuth = orientation[0] * 57.29577951308232;
                                   if (Math.Abs(mAzimuth - m_LastAzimuth) > GameCoefficients.MINIMUM_DEGREE_FOR_ROTATION)
                                   {
                                       // The stored heading is updated only when the change is
                                       // large enough. Small drifts therefore add up until they
                                       // pass the threshold.
                                       m_LastAzimuth = mAzimuth;
                                       if (CompassGameLayer.GetCompass() != null)
                                       {
                                           isRotationRequired = true;
                                       }
                                   }
                               }
                           }
                       });

                if (isRotationRequired)
                {
                    // The radar turns by the negative heading, so it counter-rotates as the device
                    // turns and stays aligned with real bearings.
                    await CompassGameLayer.GetCompass().RotateRadar(-mAzimuth);
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "OnSensorChanged", string.Empty + ex.Message);
            }
        }

        /// <summary>
        /// Opening the touched-member list pauses auto-refresh and fades the list from ALPHA_MIN to
        /// ALPHA_MAX over SHOW_BOTTOM_LIST_TIME. The slider is hidden in its place.
        /// </summary>
        private void ShowBottomList()
        {
            m_ShouldStartAutoRefresh = false;
            m_ScrollViewMemberList.Visibility = ViewStates.Visible;
            m_ScrollViewMemberList.Alpha = ConstantsDroid.ALPHA_MIN;
            m_ScrollViewMemberList.Animate().Alpha(ConstantsDroid.ALPHA_MAX).SetDuration(ConstantsDroid.SHOW_BOTTOM_LIST_TIME).Start();

            HideBottomContainer();
        }

        /// <summary>
        /// Gone (not Invisible), so IsMembersListVisible returns false and refreshes can run again.
        /// </summary>
        private void HideBottomList()
        {
            m_ShouldStartAutoRefresh = true;

            m_ScrollViewMemberList.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Creates and shows the dialog only once per drag. Later progress changes just update its
        /// text. It assumes m_ListRadarMembers is not null.
        /// </summary>
        private void ShowRadarFilterDialog(int value, String distance)
        {
            if (m_dialog == null)
            {
                m_dialog = new RadarFilterDialog(value);
                m_dialog.SetValue(value, m_ListRadarMembers.Count, distance);
                m_dialog.Show(FragmentManager, "RadarFilterDialog");
            }
            else
            {
                m_dialog.SetValue(value, m_ListRadarMembers.Count, distance);
            }
        }

        /// <summary>
        /// Setting the field to null lets the next drag create a new dialog.
        /// </summary>
        private void HideRadarFilterDialog()
        {
            if (m_dialog != null)
            {
                m_dialog.Dismiss();
                m_dialog = null;
            }
        }

        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            // Only user drags are handled here. Code that sets progress calls the filter itself.
            if (fromUser)
            {
                HandleProgressChange(progress);
            }
        }

        /// <summary>
        /// Updates the result text every time. The dialog and radar filter change only when there
        /// are members to filter.
        /// </summary>
        private void HandleProgressChange(int progress)
        {
            var distanceSB = CalAndSetDistanceAccSeekBarProgress(progress);

            if (m_ListRadarMembers != null && m_ListRadarMembers.Count > 0)
            {
                ShowRadarFilterDialog(progress, distanceSB);
                InitiateFilterMember(progress);
            }
        }

        /// <summary>
        /// Filters the radar without opening the dialog. SetSliderValues uses it when restoring
        /// progress.
        /// </summary>
        private void FilterOnProgressChanged(int progress)
        {
            if (m_ListRadarMembers != null && m_ListRadarMembers.Count > 0)
            {
                InitiateFilterMember(progress);
            }
        }

        /// <summary>
        /// Pauses auto-refresh for the drag and swaps the slider container for the filter dialog.
        /// </summary>
        public void OnStartTrackingTouch(SeekBar seekBar)
        {
            m_ShouldStartAutoRefresh = false;
            HideBottomContainer();
            m_LastProgress = seekBar.Progress;
            HandleProgressChange(seekBar.Progress);
        }

        /// <summary>
        /// The final filter call passes ended true. The new position is then saved as a ratio so
        /// the next refresh can restore it.
        /// </summary>
        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            m_ShouldStartAutoRefresh = true;
            HideRadarFilterDialog();
            ShowBottomContainer();
            InitiateFilterMember(seekBar.Progress, true, true);
            SaveLastProgressRatio(seekBar);
        }

        /// <summary>
        /// Takes a 1-based member count, where 0 is treated as 1, and returns the DistanceStr of
        /// the member at index members-1. For example, members 5 reads index 4. It returns "" when
        /// the list is empty.
        /// </summary>
        private string GetDistanceValue(int members)
        {
            string distance = "";

            if (members == 0)
            {
                members = 1;
            }

            if (m_ListRadarMembers != null && m_ListRadarMembers.Count > 0)
            {
                distance = m_ListRadarMembers[members - 1].DistanceStr;
            }

            return distance;
        }

        /// <summary>
        /// Uses Invisible, so the container keeps its layout space. The change is posted to the UI
        /// thread because refresh paths call this from worker threads.
        /// </summary>
        private void HideBottomContainer()
        {
            Activity.RunOnUiThread(() =>
            {
                m_ContainerSeekBar.Visibility = ViewStates.Invisible;
                m_TvResultValue.Visibility = ViewStates.Invisible;
            });
        }

        /// <summary>
        /// The touched list counts as open only when Visible. Both Gone and Invisible count as
        /// closed.
        /// </summary>
        private Boolean IsMembersListVisible()
        {
            return m_ScrollViewMemberList.Visibility == ViewStates.Visible;
        }

        /// <summary>
        /// Shows the slider only while the radar is active, there are members and the touched list
        /// is closed. The list check runs inside the posted action, so it sees the state at run
        /// time.
        /// </summary>
        private void ShowBottomContainer()
        {
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
            {
                return;
            }

            Activity.RunOnUiThread(() =>
            {
                if (m_ListRadarMembers != null && m_ListRadarMembers.Count > 0 && !IsMembersListVisible())
                {
                    m_ContainerSeekBar.Visibility = ViewStates.Visible;
                    m_TvResultValue.Visibility = ViewStates.Visible;
                }
            });
        }

        /// <summary>
        /// Toggles the game container's visibility, not the game view's, so the whole radar area
        /// hides and shows together.
        /// </summary>
        private void HideRadarGameView()
        {
            containerGame.Visibility = ViewStates.Invisible;
        }

        private void ShowRadarGameView()
        {
            containerGame.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The text is built and set on the UI thread. seekBarProgress here is the 1-based member
        /// count.
        /// </summary>
        private void SetTvMembersValues(string distance, int seekBarProgress)
        {
            Activity.RunOnUiThread(() =>
                                   {
                                       var resultString = GetResultValues(distance, seekBarProgress);
                                       m_TvResultValue.Text = resultString;
                                   });
        }

        /// <summary>
        /// Restores the slider after a refresh by applying the saved ratio to the new member count.
        /// For example, the last save had Max 19 and progress 4, so the ratio is 20/5 = 4. With 40
        /// members now, progress becomes (int)(39/4) = 9.
        /// </summary>
        private void SetSliderValues()
        {
            int currentSeekProgress;
            try
            {
                if (m_ListRadarMembers != null && m_ListRadarMembers.Count > 0)
                {
                    currentSeekProgress = -1;
                    // Progress stays -1 unless the ratio is above -1. That -1 later selects the
                    // branch that shows all members.
                    if (Settings.LastProgressRatio + 1 > 0)
                    {
                        currentSeekProgress = (int)((m_ListRadarMembers.Count - 1) / Settings.LastProgressRatio);
                    }

                    // Max is Count-1, so progress p means p+1 members are shown.
                    m_SeekBar.Max = m_ListRadarMembers.Count - 1;
                    Activity.RunOnUiThread(() =>
                    {
                        // currentSeekProgress+1 > 0 means a ratio gave a usable position.
                        // Otherwise the slider goes to the last member and the text updates
                        // without a filter call.
                        if (currentSeekProgress + 1 > 0)
                        {
                            m_SeekBar.Progress = currentSeekProgress;
                            FilterOnProgressChanged(currentSeekProgress);

                            var m_lastMemberDistance = GetDistanceValue(currentSeekProgress + 1);
                            SetTvMembersValues(m_lastMemberDistance, currentSeekProgress + 1);
                        }
                        else
                        {
                            m_SeekBar.Progress = m_ListRadarMembers.Count - 1;
                            CalAndSetDistanceAccSeekBarProgress(m_ListRadarMembers.Count - 1);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog(TAG, "SetSliderValues", ex.Message);
            }
        }

        /// <summary>
        /// Picks the singular text only for exactly one member. Both format strings take the count
        /// as {0} and the distance as {1}.
        /// </summary>
        private String GetResultValues(String distance, int seekBarProgress)
        {
            if (seekBarProgress == 1)
            {
                return string.Format(ViewModel.TextSource.GetText("member_single"),
                                        seekBarProgress, distance);
            }

            return string.Format(ViewModel.TextSource.GetText("members"),
                                        seekBarProgress, distance);
        }

        /// <summary>
        /// Steps the slider up by six members, clamped to the last index. For example, with 20
        /// members, progress 12 becomes 18 and progress 15 becomes 19. Auto-refresh is paused only
        /// for the length of the step.
        /// </summary>
        private void OnPlusButtonClick(object sender, EventArgs e)
        {
            m_ShouldStartAutoRefresh = false;

            //these conditions are to fix the issue -> jumping of one user while adding members
            if (m_SeekBar.Progress <= (m_ListRadarMembers.Count - 6))
            {
                m_SeekBar.IncrementProgressBy(6);
            }
            else
            {
                m_SeekBar.Progress = m_ListRadarMembers.Count - 1;
            }

            InitiateFilterMember(m_SeekBar.Progress);

            CalAndSetDistanceAccSeekBarProgress(m_SeekBar.Progress);
            m_ShouldStartAutoRefresh = true;
            SaveLastProgressRatio(m_SeekBar);
        }

        /// <summary>
        /// Reverse calculate ratio to adjust radar......this method MUST be called after every filteration
        /// </summary>
        private void SaveLastProgressRatio(SeekBar seekBar)
        {
            // Stores total/shown as a ratio, not a raw index, so the same share of members can be
            // restored when the count changes. For example, Max 19 and Progress 9 give 20/10 =
            // 2.0.
            Settings.LastProgressRatio = (Double)(seekBar.Max + 1) / (Double)(seekBar.Progress + 1);
        }

        /// <summary>
        /// Steps the slider down by six members, clamped at 0. For example, progress 4 becomes 0
        /// and progress 10 becomes 4.
        /// </summary>
        private void OnMinusButtonClick(object sender, EventArgs e)
        {
            m_ShouldStartAutoRefresh = false;

            //these conditions are to fix the issue -> jumping of one user while removing members
            if (m_SeekBar.Progress >= 6)
            {
                m_SeekBar.IncrementProgressBy(-6);
            }
            else
            {
                m_SeekBar.Progress = 0;
            }

            InitiateFilterMember(m_SeekBar.Progress);

            CalAndSetDistanceAccSeekBarProgress(m_SeekBar.Progress);
            m_ShouldStartAutoRefresh = true;
            SaveLastProgressRatio(m_SeekBar);
        }

        /// <summary>
        /// Game callback for a touch. It gathers the distinct RadarMember objects under the touched
        /// sprites on a worker thread, then posts Run to the UI-thread handler after
        /// LIST_INVALIDATE_DELAY.
        /// </summary>
        public async void OnTouchDown(List<RadarGame.Model.MemberSprite> membersTouched)
        {
            // A new list is created on each touch, and Run reads whichever list is current when it
            // fires.
            m_MembersListTouched = new List<RadarMember>();

            await Task.Run(() =>
            {
                lock (m_MembersListTouched)
                {
                    foreach (RadarGame.Model.MemberSprite member in membersTouched)
                    {
                        if (!m_MembersListTouched.Contains(member.RadarMember))
                        {
                            m_MembersListTouched.Add(member.RadarMember);
                        }
                    }
                }
            });

            m_Handler.PostDelayed(this, ConstantsDroid.LIST_INVALIDATE_DELAY);
        }

        /// <summary>
        /// Runs the posted touch action on the UI thread. Touched members open the list and shrink
        /// the radar, while an empty touch closes the list and restores the normal view.
        /// </summary>
        public void Run()
        {
            if (m_MembersListTouched != null && m_MembersListTouched.Count > 0)
            {
                // Binds the touched members to the bottom list, without duplicates.
                ViewModel.SelectedMembers = m_MembersListTouched.Distinct().ToList();

                // The list opens and the radar shrinks only when the list was closed. Otherwise
                // only the bound members change.
                if (m_ScrollViewMemberList.Visibility == ViewStates.Gone)
                {
                    HideBottomContainer();
                    ShowBottomList();
                    CompassGameLayer.GetCompass().ScaleDownRadar();
                }
            }
            else
            {
                HideBottomList();
                ShowBottomContainer();
                CompassGameLayer.GetCompass().ScaleNormalRadar();
            }
        }

        public void OnTouchUp()
        {

        }

        public void OnTouchMove(float movedBy)
        {

        }

        /// <summary>
        /// Works out each member's distance from the user, formats it in metric or imperial units
        /// by device country, and computes the bearing from mUserLocation. It also records the
        /// minimum and maximum distances that RefreshRadar passes to the compass layer.
        /// </summary>
        private async Task SetDistanceUnit(double userLat, double userLng)
        {
            try
            {
                var isMetricUnitSysSupported = UtilityQuatetro.IsMetricSystemSupported((Activity.Application as App).GetDeviceCountryIso());
                await Task.Run(() =>
                       {
                           Double distance, distanceValue;

                           String distanceUnit;

                           foreach (RadarMember member in m_ListRadarMembers)
                           {
                               if (member != null)
                               {

                                   // A member without coordinates gets a default LatLong, so the
                                   // distance and bearing calls never read null.
                                   if (member.Coordinates == null)
                                   {
                                       member.Coordinates = new LatLong();
                                   }

                                   distance = UtilityDroid.GetInstance().CalculateDistanceLatLong(member.Coordinates.Latitude
                                       , member.Coordinates.Longitude, userLat, userLng);

                                   member.DistanceStr = UtilityQuatetro.GetDistanceWithUnit(distance,
                                                                                                        isMetricUnitSysSupported,
                                                                                                        out distanceValue,
                                                                                                        out distanceUnit);

                                   // The numeric distance is stored next to the formatted string.
                                   // The Max and Min below read it.
                                   member.Distance = distance;
                                   member.Bearing = UtilityDroid.GetInstance().BearingAngle(new CCPoint((float)member.Coordinates.Latitude,
                                                                                               (float)member.Coordinates.Longitude), mUserLocation);

                                   // An empty or null CurrentCity falls back to City.
                                   if (member.CurrentCity == null || member.CurrentCity.Equals(string.Empty))
                                   {
                                       member.CurrentCity = member.City;
                                   }
                               }
                           }

                           if (m_ListRadarMembers.Count > 0)
                           {
                               m_RadarRadius = m_ListRadarMembers.Max(arg => arg.Distance);
                               m_MinDistance = m_ListRadarMembers.Min(arg => arg.Distance);
                           }
                       });

                // Binds the full list to the view, so no touched subset is left over from before.
                ViewModel.SelectedMembers = m_ListRadarMembers;
            }
            catch (Exception ex)
            {
                UtilityDroid.GetInstance().ShowErrorLog("RadarMemberFragment", "SetDistanceUnit", ex.Message);
            }
        }

        /// <summary>
        /// This method removes all the preparing radar members
        /// </summary>
        private async Task RemoveAllMembers()
        {
            // Null-safe wrapper, because the compass layer exists only after LoadGame.
            if (CompassGameLayer.GetCompass() != null)
            {
                await CompassGameLayer.GetCompass().RemoveAllMembers();
            }
        }

        /// <summary>
        /// This method performs radar refresh task when user area/limit reached
        /// </summary>
        public async Task PullToRefresh()
        {
            // Skipped while a member detail view model is showing, while a refresh runs, or while
            // the touched list is open.
            if (ViewModel.ShowMemberViewModel)
            {
                return;
            }

            if (((RadarView)Activity).IS_RADAR_REFRESHING)
            {
                return;
            }

            if (IsMembersListVisible())
            {
                return;
            }

            await ((RadarView)Activity).RefreshRadarData(true, true);
            // After a refresh, the location sync service starts only if the radar is active and
            // location permission is granted.
            if (!UtilityQuatetro.SharedInstance.ShouldRadarDeactivated() &&
                UtilityDroid.GetInstance().CheckLocationPermission((RadarView)Activity))
            {
                ((RadarView)Activity).StartService(new Intent((RadarView)Activity, typeof(SyncLocationService)));
            }
        }

        /// <summary>
        /// Game callback that steps the slider up by one member, updates the result text and
        /// filters the radar.
        /// </summary>
        public void AddItems()
        {
            if (IsMembersListVisible())
            {
                return;
            }

            if (m_SeekBar.Progress <= m_ListRadarMembers.Count - 1)
            {
                Activity.RunOnUiThread(()=>{m_SeekBar.IncrementProgressBy(1);});
            }
            else
            {
                Activity.RunOnUiThread(()=>{m_SeekBar.Progress = m_ListRadarMembers.Count - 1 - 1;});
            }

            Activity.RunOnUiThread(() =>
            {
                CalAndSetDistanceAccSeekBarProgress(m_SeekBar.Progress);
            });

            InitiateFilterMember(m_SeekBar.Progress);
            SaveLastProgressRatio(m_SeekBar); //this should always be the last call because progress is changed during animation number of times
        }

        /// <summary>
        /// Game callback that steps the slider down by one member, clamped at 0.
        /// </summary>
        public void RemoveItems()
        {
            if (IsMembersListVisible())
            {
                return;
            }

            if (m_SeekBar.Progress >= 1)
            {
                m_SeekBar.IncrementProgressBy(-1);
            }
            else
            {
                m_SeekBar.Progress = 0;
            }

            Activity.RunOnUiThread(() =>
            {
                CalAndSetDistanceAccSeekBarProgress(m_SeekBar.Progress);
            });

            InitiateFilterMember(m_SeekBar.Progress);
            SaveLastProgressRatio(m_SeekBar); //this should always be the last call because progress is changed during animation number of times
        }

        /// <summary>
        /// Auto-refresh is paused for the whole pinch gesture.
        /// </summary>
        public void OnPinchZoomStarts()
        {
            m_ShouldStartAutoRefresh = false;
        }

        /// <summary>
        /// Resumes auto-refresh and applies a final filter with ended true at the current slider
        /// position.
        /// </summary>
        public void OnPinchZoomEnds()
        {
            m_ShouldStartAutoRefresh = true;
            InitiateFilterMember(m_SeekBar.Progress, true, true);
        }

        /// <summary>
        /// Maps screen size and DPI to a DensityType for the game. Phones use the direct bucket.
        /// Screens from DEVICE_INCH_SEVEN up to DEVICE_INCH_TEN move up one step, so medium DPI
        /// gives Medium. Screens of DEVICE_INCH_TEN or more move up two, so medium DPI gives High.
        /// </summary>
        public DensityType DetermineDensity()
        {
            m_DeviceDensity = (int)Android.Content.Res.Resources.System.DisplayMetrics.DensityDpi;
            // The screen-size bucket comes from a dimension resource, truncated to an integer.
            Int32 deviceInches = (Int32)this.Resources.GetDimension(Resource.Dimension.screen_size_normal);
            if (deviceInches >= ConstantsDroid.DEVICE_INCH_SEVEN && deviceInches < ConstantsDroid.DEVICE_INCH_TEN)
            {
                if (ConstantsDroid.MAX_MEDIUM >= m_DeviceDensity)
                {
                    return DensityType.Medium;
                }
                else if (ConstantsDroid.MIN_HIGH <= m_DeviceDensity && ConstantsDroid.MAX_HIGH >= m_DeviceDensity)
                {
                    return DensityType.High;
                }
                else if (ConstantsDroid.MIN_XHIGH <= m_DeviceDensity && ConstantsDroid.MAX_XHIGH >= m_DeviceDensity)
                {
                    return DensityType.Xhigh;
                }

                return DensityType.Xxhigh;
            }
            else if (deviceInches >= ConstantsDroid.DEVICE_INCH_TEN)
            {
                if (ConstantsDroid.MAX_MEDIUM >= m_DeviceDensity)
                {
                    return DensityType.High;
                }
                else if (ConstantsDroid.MIN_HIGH <= m_DeviceDensity && ConstantsDroid.MAX_HIGH >= m_DeviceDensity)
                {
                    return DensityType.Xhigh;
                }

                return DensityType.Xxhigh;
            }

            if (ConstantsDroid.MAX_MEDIUM >= m_DeviceDensity)
            {
                return DensityType.Low;
            }
            else if (ConstantsDroid.MIN_HIGH <= m_DeviceDensity && ConstantsDroid.MAX_HIGH >= m_DeviceDensity)
            {
                return DensityType.Medium;
            }
            else if (ConstantsDroid.MIN_XHIGH <= m_DeviceDensity && ConstantsDroid.MAX_XHIGH >= m_DeviceDensity)
            {
                return DensityType.High;
            }
            else if (ConstantsDroid.MIN_XXHIGH <= m_DeviceDensity && ConstantsDroid.MAX_XXHIGH >= m_DeviceDensity)
            {
                return DensityType.Xhigh;
            }

            return DensityType.Xxhigh;
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public List<RadarMember> GetSelectedMembers()
        {
            return new List<RadarMember>();
        }

        public void FilteredMembers()
        {

        }

        /// <summary>
        /// Converts mdpi pixels to device pixels using density/160. For example, 480 dpi gives 3.0,
        /// so 10 px becomes 30.
        /// </summary>
        public float ConvertPixelForDevice(Int32 pxGiven)
        {
            m_DeviceDensity = (int)Android.Content.Res.Resources.System.DisplayMetrics.DensityDpi;
            float deviceMdpi = m_DeviceDensity / 160f;
            return (pxGiven * deviceMdpi);
        }

        /// <summary>
        /// The methodName argument is ignored. Every game error is logged under "Quatetro.Radar".
        /// </summary>
        public void ShowErrorLog(string tag, string methodName, string message)
        {
            UtilityDroid.GetInstance().ShowErrorLog(tag, "Quatetro.Radar", message);
        }

        /// <summary>
        /// Height left for the radar. It is the screen height minus twice the action bar height and
        /// minus the title bar height, which is the gap between the visible frame's top and the
        /// content view's top. For example, 1920 − 2×168 − 72 = 1512.
        /// </summary>
        private Int32 GetRadarMaxHeight()
        {
            Android.Graphics.Rect activityFrame = new Android.Graphics.Rect();
            Android.Views.Window mWindow = Activity.Window;
            mWindow.DecorView.GetWindowVisibleDisplayFrame(activityFrame);

            int viewTop = activityFrame.Top;

            int contentViewTop = mWindow.FindViewById(Android.Resource.Id.Content).Top;
            int titleBarHeight = Math.Abs(viewTop - contentViewTop);

            var actionBarHeight = 0;

            TypedValue tv = new TypedValue();
            // If the theme has no action bar size, actionBarHeight stays 0.
            if (Activity.Theme.ResolveAttribute(Android.Resource.Attribute.ActionBarSize, tv, true))
            {
                actionBarHeight = TypedValue.ComplexToDimensionPixelSize(tv.Data, Resources.DisplayMetrics);
            }

            return Resources.DisplayMetrics.HeightPixels - (2 * actionBarHeight) - titleBarHeight;
        }

        /// <summary>
        /// Seek-bar progress is 0-based, while the compass filter takes a member count. The value
        /// is therefore raised by one and applied only when it is between 1 and Count. For example,
        /// progress 4 shows 5 members.
        /// </summary>
        private async Task InitiateFilterMember(int seekBarProgress, bool requiresAnim = true, bool ended = false)
        {
            try
            {
                seekBarProgress += 1;
                if (null != CompassGameLayer.GetCompass() && (seekBarProgress > 0 && seekBarProgress <= m_ListRadarMembers.Count))
                {
                    await CompassGameLayer.GetCompass().FilterMembers(seekBarProgress, requiresAnim, ended);
                }
            }
            catch (Exception ex)
            {
                // Logged under the fragment's Android Tag, not TAG.
                var message = ex.Message ?? "";
                UtilityDroid.GetInstance().ShowErrorLog(this.Tag, "InitiateFilterMember", message);
            }
        }

        /// <summary>
        /// Updates the result text for a 0-based progress value and returns the distance string
        /// shown. It returns "0" when the list is null or the progress is past the end.
        /// </summary>
        private String CalAndSetDistanceAccSeekBarProgress(int seekBarProgress)
        {
            if (m_ListRadarMembers != null && seekBarProgress < m_ListRadarMembers.Count)
            {
                var distanceSB = GetDistanceValue(seekBarProgress + 1);
                SetTvMembersValues(distanceSB, seekBarProgress + 1);
                return distanceSB;
            }

            return "0";
        }

        /// <summary>
        /// Detaches the location handler, hides all bottom controls, resets the radar scale and
        /// stops the refresh timer. This undoes the activation steps.
        /// </summary>
        private void RadarView_DeactivateRadarEvent(object sender)
        {
            (Activity.Application as App).LocationEvent -= App_LocationEvent;
            HideBottomContainer();
            HideBottomList();
            CompassGameLayer.GetCompass().ScaleNormalRadar();
            StopRefreshRadarTimer();
        }

        /// <summary>
        /// The handler is removed before it is added, so repeated activation leaves only one
        /// subscription.
        /// </summary>
        private void RadarView_ActivateRadarEvent(object sender)
        {
            (Activity.Application as App).LocationEvent -= App_LocationEvent;
            (Activity.Application as App).LocationEvent += App_LocationEvent;
            SettingRefreshRadarTimer();
        }

        /// <summary>
        /// Called from LoadGame when the radar starts deactivated. The compass layer shows its
        /// deactivated state and the bottom controls hide.
        /// </summary>
        private void DeactivateRadar()
        {
            if (CompassGameLayer.GetCompass() != null)
            {
                CompassGameLayer.GetCompass().DeactivateRadar();
            }
            HideBottomContainer();
            HideBottomList();
        }

        /// <summary>
        /// With location permission, the activity's ActivateRadar runs after LIST_INVALIDATE_DELAY
        /// through the dedicated handler. Without permission, the view model gets a localized "GPS
        /// off" error.
        /// </summary>
        public void ActivateRadar()
        {
            if (UtilityDroid.GetInstance().CheckLocationPermission((RadarView)Activity))
            {
                Action actRadar = () =>
                {
                    ((RadarView)Activity).ActivateRadar(true);
                };
                if (m_ActivateRadarHandler != null)
                {
                    m_ActivateRadarHandler.PostDelayed(actRadar, ConstantsDroid.LIST_INVALIDATE_DELAY);
                }
            }
            else
            {
                ILangService m_LangService = Mvx.IoCProvider.Resolve<ILangService>();
                RadarView.RADAR_VIEW_MODEL.OnError(new MemberNotFoundException(m_LangService.GetText("error_gps_off",
                                                                                    "global",
                                                                                    "Quatetro")));
            }
        }

        /// <summary>
        /// True only when the member list is set and not empty.
        /// </summary>
        private bool IsMembersExist()
        {
            if ((m_ListRadarMembers == null) || (m_ListRadarMembers != null && m_ListRadarMembers.Count == 0))
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Persists user preferences, first-launch and rate-me counters, radar filter and location state,
 * and per-product purchase data as typed static properties over a key/value ISettings store. Each
 * property pairs a private key string with a default. The getter returns the stored value, or that
 * default when the key is absent, and the setter writes straight through with no caching in this
 * class. The store is resolved lazily from the MvvmCross IoC container on first use, so it must be
 * registered before any property is touched. ClearFilters removes most radar keys at once, so
 * their getters fall back to their defaults.
 */
using System;
using Plugin.Settings.Abstractions;
using MvvmCross;

namespace Quatetro.Utils
{
    public static class Settings
    {
        /// <summary>
        /// Holds the resolved store and stays null until the first property access fills it.
        /// </summary>
        private static ISettings _settings;
        /// <summary>
        /// The ?? assignment resolves the ISettings singleton once and reuses it afterwards;
        /// reading any property before ISettings is registered with the IoC provider fails at this
        /// point rather than at startup.
        /// </summary>
        private static ISettings AppSettings => _settings ?? (_settings = Mvx.IoCProvider.GetSingleton<ISettings>());

        /// <summary>
        /// The key strings are what gets persisted: renaming a constant is harmless, but changing a
        /// key's text leaves values already saved under the old text unreachable, and the getter
        /// silently returns the default instead.
        /// </summary>
        private const string FirstStartKey = "first_start";
        /// <summary>
        /// IsFirstAppStart reads true on a fresh install until a caller stores false.
        /// </summary>
        private const bool FirstStartDefault = true;

        private const string ContactPermissionRequestedKey = "permission_requested";
        private const bool ContactPermissionRequestedDefault = false;

        private const string ContactsSyncedKey = "contacts_synchronized";
        private const bool ContactsSyncedDefault = false;

        private const string ContactsImportedKey = "contacts_imported";
        private const bool ContactsImportedDefault = false;

        private const string DeviceTokenKey = "device_token";
        /// <summary>
        /// A null default means DeviceToken returns null until a token has been stored, so callers
        /// must handle null rather than an empty string.
        /// </summary>
        private const string DeviceTokenDefault = null;

        private const string AutoPlayVideosKey = "auto_play_videos";
        private const bool AutoPlayVideosDefault = true;

        /// <summary>
        /// Stored as its int value by AutoPlayVideoMode, so On=0, WifiOnly=1 and Off=2 are what
        /// sits in storage; reordering or inserting members changes the meaning of values already
        /// saved.
        /// </summary>
        public enum AutoPlay_VideoMode
        {
            On,

            WifiOnly,

            Off
        }

        private const string AutoPlayVideoModeKey = "auto_play_videoMode";
        /// <summary>
        /// A fresh install therefore reads WifiOnly, so videos auto-play only on a WiFi connection
        /// until the user changes the mode.
        /// </summary>
        private const AutoPlay_VideoMode AutoPlayVideoModeDefault = AutoPlay_VideoMode.WifiOnly;

        private const string AutoPlayIntroVideoKey = "auto_play_intro_videos";
        private const bool AutoPlayIntroVideoDefault = true;

        private const string PlaySoundForVideoKey = "play_sound_for_videos";
        private const bool PlaySoundForVideoDefault = true;

        private const string PlaySoundForNotificationKey = "play_sound_for_notifications";
        private const bool PlaySoundForNotificationDefault = true;

        private const string ShowBirthdayBadgesKey = "show_birthday_badges";
        private const bool ShowBirthdayBadgesDefault = true;

        private const string ShowContactBadgesKey = "show_contact_badges";
        private const bool ShowContactBadgesDefault = true;

        private const string ShowMessageBadgesKey = "show_message_badges";
        private const bool ShowMessageBadgesDefault = true;


        private const string LastTimeVersionHintWasShownKey = "last_time_version_hint_was_shown";
        /// <summary>
        /// DateTime.MinValue marks "never recorded", so a caller comparing against it can tell a
        /// missing timestamp from a real one.
        /// </summary>
        private static readonly DateTime LastTimeVersionHintWasShownDefault = DateTime.MinValue;

        private const string DontShowRateMeAgainKey = "dont_show_rate_me_again";
        private const bool DontShowRateMeAgainDefault = false;

        private const string TotalLaunchCountKey = "total_launch_count";
        /// <summary>
        /// TotalLaunchCount and LaunchesSinceLastRateMePrompt start at 0 and only change when a
        /// caller writes them; nothing in this class increments them.
        /// </summary>
        private const int TotalLaunchCountDefault = 0;

        private const string TimeOfFirstLaunchKey = "time_of_first_launch";
        private static readonly DateTime TimeOfFirstLaunchDefault = DateTime.MinValue;

        private const string LaunchesSinceLastPromptKey = "launches_since_last_prompt";
        private const int LaunchesSinceLastPromptDefault = 0;

        private const string TimeOfLastPromptKey = "time_of_last_prompt";
        private static readonly DateTime TimeOfLastPromptDefault = DateTime.MinValue;

        private const string ApiUrlKey = "api_url";
        /// <summary>
        /// These values are written as ints under ApiUrlKey by the ApiUrl setter, so their order
        /// matters for stored data.
        /// </summary>
        public enum Api_Url_Types
        {
            Live,
            Alpha,
            RequestBin
        }
        private const Api_Url_Types ApiUrlDefault = Api_Url_Types.Live;

        private const string AppVersionKey = "app_version";
        /// <summary>
        /// "0.0" parses as Version 0.0, so on a fresh install AppVersion compares lower than any
        /// real version such as 1.0.
        /// </summary>
        private const string AppVersionDefault = "0.0";

        #region Radar Settings 

        /// <summary>
        /// Every key in this region except IsRadarDeactivated, AskRadarBackgroundUpdates and
        /// IsLocationGranted is removed by ClearFilters.
        /// </summary>
        private const string RadarGenderKey = "radar_gender";

        /// <summary>
        /// An empty gender filter is what RadarGenderFilter returns when none is stored or after
        /// ClearFilters.
        /// </summary>
        private const string RadarGenderDefaultValue = "";

        private const string RadarMinAgeRangeKey = "radar_min_age";
        /// <summary>
        /// Public so callers can compare against or restore the default age range of 18 to 100; the
        /// setters below do not enforce that min stays at or below max.
        /// </summary>
        public const int RadarMinAgeRangeDefaultValue = 18;

        private const string RadarMaxAgeRangeKey = "radar_max_age";
        public const int RadarMaxAgeRangeDefaultValue = 100;

        private const string RadarLatitudeKey = "radar_lat";
        private const string RadarLongitudeKey = "radar_long";

        /// <summary>
        /// Shared by the radar filter pair and the last-filter pair, so a stored (0, 0) cannot be
        /// told apart from no value for either pair.
        /// </summary>
        private const double LatitudeDefaultValue = 0;
        private const double LongitudeDefaultValue = 0;

        private const string LastLatitudeKey = "last_lat";
        private const string LastLongitudeKey = "last_long";

        /// <summary>
        /// The user's last coordinates are stored as strings, unlike the double filter coordinates,
        /// and read as "" when absent.
        /// </summary>
        private const string UserLatitudeKey = "user_lat";
        private const string UserLongitudeKey = "user_long";

        private const string UserLatitudeDefaultValue = "";
        private const string UserLongitudeDefaultValue = "";

        private const string UserLastLocationKey = "user_location";
        private const string LastProgressRatioKey = "last_progress";

        private const string LastLocationUpdateTimeKey = "last_location_update_time";

        /// <summary>
        /// -1 marks that no progress ratio has been stored; ClearFilters brings LastProgressRatio
        /// back to this value.
        /// </summary>
        private const double LastProgressRatioDefaultValue = -1;

        private const bool IsRadarDeactivatedDefault = false;
        private const string IsRadarDeactivatedKey = "is_radar_deactivated";

        private const bool AskRadarBackgroundUpdatesDefault = true;
        private const string AskRadarBackgroundUpdatesKey = "ask_radar_background";
        private const string IsLocationGrantedKey = "location_permission";
        /// <summary>
        /// The int default for IsFirstRequest: 1 until something else is written.
        /// </summary>
        private const int IsFirstRadarRequestDefault = 1;


        private const string IsFirstRadarRequestKey = "is_first_radarrequest";

        private const string DeactivateRadarReqQueueCountKey = "deactivate_radar_req_queue_count";
        /// <summary>
        /// DeactivateRadarReqQueueCount reads 0 until written and returns to 0 after ClearFilters.
        /// </summary>
        private const int DeactivateRadarReqQueueCountDefaultValue = 0;

        private const string LastRadarRefreshTimeKey = "last_radar_refresh_time";
        private const string LastGetRadarMemberTimeKey = "last_get_radar_member_time";

        #endregion Radar Settings 

        /// <summary>
        /// Each product has a Rev and a PurchaseToken string pair, both reading "" when nothing is
        /// stored.
        /// </summary>
        private const string IpoRevKey = "ipoRev";
        private const string IpoRevDefault = "";

        private const string IpoPurchaseTokenKey = "ipoPurchaseToken";
        private const string IpoPurchaseTokenDefault = "";

        private const string agilityRevKey = "agilityRev";
        private const string agilityRevDefault = "";

        private const string agilityPurchaseTokenKey = "agilityPurchaseToken";
        private const string agilityPurchaseTokenDefault = "";

        private const string MondioringRevKey = "mondioringRev";
        private const string MondioringRevDefault = "";

        private const string MondioringPurchaseTokenKey = "mondioringPurchaseToken";
        private const string MondioringPurchaseTokenDefault = "";

        private const string ObedienceRevKey = "obedienceRev";
        private const string ObedienceRevDefault = "";

        private const string ObediencePurchaseTokenKey = "obediencePurchaseToken";
        private const string ObediencePurchaseTokenDefault = "";

        /// <summary>
        /// Every property below follows the same pattern: the getter asks the store for the key
        /// with its default, and the setter overwrites it immediately with no validation.
        /// </summary>
        public static bool ContactPermissionRequested
        {
            get => AppSettings.GetValueOrDefault(ContactPermissionRequestedKey, ContactPermissionRequestedDefault);
            set => AppSettings.AddOrUpdateValue(ContactPermissionRequestedKey, value);
        }

        public static bool DontShowRateMeAgain
        {
            get => AppSettings.GetValueOrDefault(DontShowRateMeAgainKey, DontShowRateMeAgainDefault);
            set => AppSettings.AddOrUpdateValue(DontShowRateMeAgainKey, value);
        }

        /// <summary>
        /// Callers that increment this do a separate read and write, so two concurrent increments
        /// can lose one count.
        /// </summary>
        public static int TotalLaunchCount
        {
            get => AppSettings.GetValueOrDefault(TotalLaunchCountKey, TotalLaunchCountDefault);
            set => AppSettings.AddOrUpdateValue(TotalLaunchCountKey, value);
        }

        /// <summary>
        /// Returns DateTime.MinValue until the first launch time has been stored.
        /// </summary>
        public static DateTime TimeOfFirstLaunch
        {
            get => AppSettings.GetValueOrDefault(TimeOfFirstLaunchKey, TimeOfFirstLaunchDefault);
            set => AppSettings.AddOrUpdateValue(TimeOfFirstLaunchKey, value);
        }

        public static int LaunchesSinceLastRateMePrompt
        {
            get => AppSettings.GetValueOrDefault(LaunchesSinceLastPromptKey, LaunchesSinceLastPromptDefault);
            set => AppSettings.AddOrUpdateValue(LaunchesSinceLastPromptKey, value);
        }

        public static DateTime TimeOfLastRateMePrompt
        {
            get => AppSettings.GetValueOrDefault(TimeOfLastPromptKey, TimeOfLastPromptDefault);
            set => AppSettings.AddOrUpdateValue(TimeOfLastPromptKey, value);
        }

        public static bool IsFirstAppStart
        {
            get => AppSettings.GetValueOrDefault(FirstStartKey, FirstStartDefault);
            set => AppSettings.AddOrUpdateValue(FirstStartKey, value);
        }

        public static bool HasSynchronizedContacts
        {
            get => AppSettings.GetValueOrDefault(ContactsSyncedKey, ContactsSyncedDefault);
            set => AppSettings.AddOrUpdateValue(ContactsSyncedKey, value);
        }

        public static bool HasImportedContacts
        {
            get => AppSettings.GetValueOrDefault(ContactsImportedKey, ContactsImportedDefault);
            set => AppSettings.AddOrUpdateValue(ContactsImportedKey, value);
        }

        public static bool IsRadarDeactivated
        {
            get => AppSettings.GetValueOrDefault(IsRadarDeactivatedKey, IsRadarDeactivatedDefault);
            set => AppSettings.AddOrUpdateValue(IsRadarDeactivatedKey, value);
        }

        public static bool AskRadarBackgroundUpdates
        {
            get => AppSettings.GetValueOrDefault(AskRadarBackgroundUpdatesKey, AskRadarBackgroundUpdatesDefault);
            set => AppSettings.AddOrUpdateValue(AskRadarBackgroundUpdatesKey, value);
        }

        public static bool IsLocationGranted
        {
            // The default false is inline rather than a constant, so until a caller stores true,
            // UtilityQuatetro.ShouldRadarDeactivated reports that the radar should be deactivated.
            get => AppSettings.GetValueOrDefault(IsLocationGrantedKey, false);
            set => AppSettings.AddOrUpdateValue(IsLocationGrantedKey, value);
        }

        public static AutoPlay_VideoMode AutoPlayVideoMode
        {
            // The mode is kept as an int and cast back; a stored 1 reads as WifiOnly, and an int
            // outside 0–2 would come back as an unnamed enum value.
            get => (AutoPlay_VideoMode) AppSettings.GetValueOrDefault(AutoPlayVideoModeKey, (int) AutoPlayVideoModeDefault);
            set => AppSettings.AddOrUpdateValue(AutoPlayVideoModeKey, (int) value);
        }

        /// <summary>
        /// Computed on each read from the stored mode and live connectivity. On needs a connection
        /// over cellular or WiFi, WifiOnly needs a WiFi connection, and Off matches neither branch,
        /// so it always yields false; for example, WifiOnly on cellular only gives false.
        /// </summary>
        public static bool IsAutoPlayVideo => (
                                                      AutoPlayVideoMode == AutoPlay_VideoMode.On &&
                                                      Connectivity.IsConnected &&
                                                      (Connectivity.IsConnectedToCellular ||
                                                       Connectivity.IsConnectedToWiFi))
                                              || (AutoPlayVideoMode == AutoPlay_VideoMode.WifiOnly &&
                                                  Connectivity.IsConnected &&
                                                  Connectivity.IsConnectedToWiFi);

        public static bool AutoPlayIntroVideoEnable
        {
            get => AppSettings.GetValueOrDefault(AutoPlayIntroVideoKey, AutoPlayIntroVideoDefault);
            set => AppSettings.AddOrUpdateValue(AutoPlayIntroVideoKey, value);
        }

        public static bool PlaySoundForVideoEnable
        {
            get => AppSettings.GetValueOrDefault(PlaySoundForVideoKey, PlaySoundForVideoDefault);
            set => AppSettings.AddOrUpdateValue(PlaySoundForVideoKey, value);
        }

        public static bool PlaySoundForNotificationEnable
        {
            get => AppSettings.GetValueOrDefault(PlaySoundForNotificationKey, PlaySoundForNotificationDefault);
            set => AppSettings.AddOrUpdateValue(PlaySoundForNotificationKey, value);
        }

        public static bool ShowBirthdayBadgesEnable
        {
            get => AppSettings.GetValueOrDefault(ShowBirthdayBadgesKey, ShowBirthdayBadgesDefault);
            set => AppSettings.AddOrUpdateValue(ShowBirthdayBadgesKey, value);
        }

        public static bool ShowContactBadgesEnable
        {
            get => AppSettings.GetValueOrDefault(ShowContactBadgesKey, ShowContactBadgesDefault);
            set => AppSettings.AddOrUpdateValue(ShowContactBadgesKey, value);
        }

        public static bool ShowMessageBadgesEnable
        {
            get => AppSettings.GetValueOrDefault(ShowMessageBadgesKey, ShowMessageBadgesDefault);
            set => AppSettings.AddOrUpdateValue(ShowMessageBadgesKey, value);
        }

        public static string DeviceToken
        {
            get => AppSettings.GetValueOrDefault(DeviceTokenKey, DeviceTokenDefault);
            set => AppSettings.AddOrUpdateValue(DeviceTokenKey, value);
        }

        /// <summary>
        /// Reads "" when no gender filter has been chosen or after ClearFilters.
        /// </summary>
        public static string RadarGenderFilter
        {
            get => AppSettings.GetValueOrDefault(RadarGenderKey, RadarGenderDefaultValue);
            set => AppSettings.AddOrUpdateValue(RadarGenderKey, value);
        }

        public static int RadarMinAge
        {
            get => AppSettings.GetValueOrDefault(RadarMinAgeRangeKey, RadarMinAgeRangeDefaultValue);
            set => AppSettings.AddOrUpdateValue(RadarMinAgeRangeKey, value);
        }

        public static int RadarMaxAge
        {
            get => AppSettings.GetValueOrDefault(RadarMaxAgeRangeKey, RadarMaxAgeRangeDefaultValue);
            set => AppSettings.AddOrUpdateValue(RadarMaxAgeRangeKey, value);
        }

        /// <summary>
        /// RadarLatFilter/RadarLongFilter and LastFilterLat/LastFilterLong are separate key pairs,
        /// but both read 0 when unset.
        /// </summary>
        public static double RadarLatFilter
        {
            get => AppSettings.GetValueOrDefault(RadarLatitudeKey, LatitudeDefaultValue);
            set => AppSettings.AddOrUpdateValue(RadarLatitudeKey, value);
        }

        public static double RadarLongFilter
        {
            get => AppSettings.GetValueOrDefault(RadarLongitudeKey, LongitudeDefaultValue);
            set => AppSettings.AddOrUpdateValue(RadarLongitudeKey, value);
        }


        public static double LastFilterLat{
            get => AppSettings.GetValueOrDefault(LastLatitudeKey, LatitudeDefaultValue);
            set => AppSettings.AddOrUpdateValue(LastLatitudeKey, value);
        }

        public static double LastFilterLong{
            get => AppSettings.GetValueOrDefault(LastLongitudeKey, LongitudeDefaultValue);
            set => AppSettings.AddOrUpdateValue(LastLongitudeKey, value);
        }

        /// <summary>
        /// Stored as text; callers must parse it into a number themselves, for example through
        /// UtilityQuatetro.ConvertStringToDouble.
        /// </summary>
        public static string UserLastLat
        {
            get => AppSettings.GetValueOrDefault(UserLatitudeKey, UserLatitudeDefaultValue);
            set => AppSettings.AddOrUpdateValue(UserLatitudeKey, value);
        }

        public static string UserLastLong
        {
            get => AppSettings.GetValueOrDefault(UserLongitudeKey, UserLongitudeDefaultValue);
            set => AppSettings.AddOrUpdateValue(UserLongitudeKey, value);
        }

        /// <summary>
        /// Uses string.Empty directly as its default, so an unset location reads as "" rather than
        /// null.
        /// </summary>
        public static string UserLastLocation
        {
            get => AppSettings.GetValueOrDefault(UserLastLocationKey, string.Empty);
            set => AppSettings.AddOrUpdateValue(UserLastLocationKey, value);
        }

        public static double LastProgressRatio{
            get => AppSettings.GetValueOrDefault(LastProgressRatioKey, LastProgressRatioDefaultValue);
            set => AppSettings.AddOrUpdateValue(LastProgressRatioKey, value);
        }

        /// <summary>
        /// Stored as an int with an inline 0 default; ClearFilters resets it to 0.
        /// </summary>
        public static int LastLocationUpdateTime
        {
            get => AppSettings.GetValueOrDefault(LastLocationUpdateTimeKey, 0);
            set => AppSettings.AddOrUpdateValue(LastLocationUpdateTimeKey, value);
        }

        /// <summary>
        /// An int flag rather than a bool: it reads 1 until changed, and ClearFilters removes the
        /// key so it reads 1 again.
        /// </summary>
        public static int IsFirstRequest
        {
            get => AppSettings.GetValueOrDefault(IsFirstRadarRequestKey, IsFirstRadarRequestDefault);
            set => AppSettings.AddOrUpdateValue(IsFirstRadarRequestKey, value);
        }

        public static Api_Url_Types ApiUrl
        {
            get => Api_Url_Types.Live;
            set => AppSettings.AddOrUpdateValue(ApiUrlKey, (int) value);
        }

        public static Version AppVersion
        {
            // Parses the stored text on every read; text that Version cannot parse makes the
            // getter throw, and the setter throws on a null Version because it calls ToString on
            // it.
            get => new Version(AppSettings.GetValueOrDefault(AppVersionKey, AppVersionDefault));
            set => AppSettings.AddOrUpdateValue(AppVersionKey, value.ToString());
        }

        /// <summary>
        /// Returns DateTime.MinValue until a hint time has been recorded.
        /// </summary>
        public static DateTime LastTimeVersionHintWasShown
        {
            get => AppSettings.GetValueOrDefault(LastTimeVersionHintWasShownKey, LastTimeVersionHintWasShownDefault);
            set => AppSettings.AddOrUpdateValue(LastTimeVersionHintWasShownKey, value);
        }

        public static int DeactivateRadarReqQueueCount
        {
            get => AppSettings.GetValueOrDefault(DeactivateRadarReqQueueCountKey, DeactivateRadarReqQueueCountDefaultValue);
            set => AppSettings.AddOrUpdateValue(DeactivateRadarReqQueueCountKey, value);
        }

        /// <summary>
        /// The 0L literal selects the long overload of GetValueOrDefault so the value is stored and
        /// read as a long.
        /// </summary>
        public static long LastRadarRefreshTime
        {
            get => AppSettings.GetValueOrDefault(LastRadarRefreshTimeKey, 0L);
            set => AppSettings.AddOrUpdateValue(LastRadarRefreshTimeKey, value);
        }

        public static long LastGetRadarMemberTime
        {
            get => AppSettings.GetValueOrDefault(LastGetRadarMemberTimeKey, 0L);
            set => AppSettings.AddOrUpdateValue(LastGetRadarMemberTimeKey, value);
        }

        /// <summary>
        /// Purchase revision and token for this product; both read "" until stored, and nothing
        /// here ties the Rev and Token pair together.
        /// </summary>
        public static string ipoRev
        {
            get => AppSettings.GetValueOrDefault(IpoRevKey, IpoRevDefault);
            set => AppSettings.AddOrUpdateValue(IpoRevKey, value);
        }

        public static string ipoPurchaseToken
        {
            get => AppSettings.GetValueOrDefault(IpoPurchaseTokenKey, IpoPurchaseTokenDefault);
            set => AppSettings.AddOrUpdateValue(IpoPurchaseTokenKey, value);
        }

        public static string agilityRev
        {
            get => AppSettings.GetValueOrDefault(agilityRevKey, agilityRevDefault);
            set => AppSettings.AddOrUpdateValue(agilityRevKey, value);
        }

        public static string agilityPurchaseToken
        {
            get => AppSettings.GetValueOrDefault(agilityPurchaseTokenKey, agilityPurchaseTokenDefault);
            set => AppSettings.AddOrUpdateValue(agilityPurchaseTokenKey, value);
        }

        public static string mondioringRev
        {
            get => AppSettings.GetValueOrDefault(MondioringRevKey, MondioringRevDefault);
            set => AppSettings.AddOrUpdateValue(MondioringRevKey, value);
        }

        public static string mondioringPurchaseToken
        {
            get => AppSettings.GetValueOrDefault(MondioringPurchaseTokenKey, MondioringPurchaseTokenDefault);
            set => AppSettings.AddOrUpdateValue(MondioringPurchaseTokenKey, value);
        }

        public static string obedienceRev
        {
            get => AppSettings.GetValueOrDefault(ObedienceRevKey, ObedienceRevDefault);
            set => AppSettings.AddOrUpdateValue(ObedienceRevKey, value);
        }

        public static string obediencePurchaseToken
        {
            get => AppSettings.GetValueOrDefault(ObediencePurchaseTokenKey, ObediencePurchaseTokenDefault);
            set => AppSettings.AddOrUpdateValue(ObediencePurchaseTokenKey, value);
        }

        /// <summary>
        /// Removing the keys, rather than writing values, makes each getter return its declared
        /// default on the next read. For example, RadarMinAge becomes 18, IsFirstRequest becomes 1
        /// and LastProgressRatio becomes -1. Radar deactivation, background-update and
        /// location-permission flags are kept.
        /// </summary>
        public static void ClearFilters()
        {
            AppSettings.Remove(RadarGenderKey);
            AppSettings.Remove(RadarMinAgeRangeKey);
            AppSettings.Remove(RadarMaxAgeRangeKey);
            AppSettings.Remove(RadarLatitudeKey);
            AppSettings.Remove(RadarLongitudeKey);
            AppSettings.Remove(UserLatitudeKey);
            AppSettings.Remove(UserLongitudeKey);
            AppSettings.Remove(LastLongitudeKey);
            AppSettings.Remove(LastLatitudeKey);
            AppSettings.Remove(UserLastLocationKey);
            AppSettings.Remove(LastProgressRatioKey);
            AppSettings.Remove(IsFirstRadarRequestKey);
            AppSettings.Remove(LastLocationUpdateTimeKey);
            AppSettings.Remove(DeactivateRadarReqQueueCountKey);
            AppSettings.Remove(LastRadarRefreshTimeKey);
            AppSettings.Remove(LastGetRadarMemberTimeKey);
        }
    }
}

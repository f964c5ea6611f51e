/*
 * Backs the settings screen. Most switches read and write the static Settings store directly and
 * raise change notifications. Notification subscriptions are held in a NotificationSettings object
 * that is fetched from the server on load. Each real change to one of those flags posts the whole
 * object, and the server's response replaces the local copy. Commands log out, switch the API
 * server, pick the video autoplay mode, or clear local data by reopening the preload screen with
 * the Cleanup reason. Logout and a server switch both end the session and clear the database and
 * filters before returning to the welcome wizard.
 */
using System;
using System.Windows.Input;
using Echo;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Enigma.Services.Auth;
using MvvmCross;
using MvvmCross.Commands;
using Newtonsoft.Json;
using MvvmCross.Logging;
using Quatetro.ViewModels.Common;
using Quatetro.Services;
using Quatetro.Utils;

namespace Quatetro.ViewModels
{
	public class SettingsViewModel : BaseJobViewModel
	{
	  /// <summary>
	  /// The JsonProperty names map the server's keys onto these flags; the same shape is read on
	  /// fetch and sent on save.
	  /// </summary>
	  public class NotificationSettings
	  {
	    [JsonProperty("notify_pn")]
	    public bool NewMessageSubscribed { get; set; }
	    
	    [JsonProperty("notify_new_contact")]
	    public bool ContactRequestSubscribed { get; set; }
	    
	    [JsonProperty("notify_birthday_reminder")]
	    public bool BirthdaySubscribed { get; set; }
	    
	    [JsonProperty("notify_new_entries_timeline")]
	    public bool NewTimelineEntriesSubscribed { get; set; }
	  }

	  /// <summary>
	  /// The setter also notifies VideoPlayMode_Display_Text, because that label is derived from
	  /// the same stored mode.
	  /// </summary>
	  public Settings.AutoPlay_VideoMode AutoPlayVideoMode
	  {
	    get { return Settings.AutoPlayVideoMode;  }
	    set
	    {
	      Settings.AutoPlayVideoMode = value;
	      RaisePropertyChanged(() => AutoPlayVideoMode);
	      RaisePropertyChanged(() => VideoPlayMode_Display_Text);
	    }
	  }

		public bool ShowSplashVideo
    {
      get { return Settings.AutoPlayIntroVideoEnable; }
      set { Settings.AutoPlayIntroVideoEnable = value; RaisePropertyChanged(() => ShowSplashVideo); }
    }

		public bool SoundForNotification
    {
      get { return Settings.PlaySoundForNotificationEnable; }
      set { Settings.PlaySoundForNotificationEnable = value; RaisePropertyChanged(() => SoundForNotification); }
    }

		public bool SoundForVideo
    {
      get { return Settings.PlaySoundForVideoEnable; }
      set { Settings.PlaySoundForVideoEnable = value; RaisePropertyChanged(() => SoundForVideo); }
    }

	  /// <summary>
	  /// Starts as an empty object from the constructor, so the toggle getters can read it before
	  /// the fetch returns.
	  /// </summary>
	  private NotificationSettings _notifications;
	  public NotificationSettings Notifications
	  {
	    get { return _notifications; }
	    // Replacing the whole object re-notifies the four toggles, since each of them reads its
	    // value from this object.
	    set
	    {
        _notifications = value;
        RaisePropertyChanged(() => Notifications);

        RaisePropertyChanged(() => ShowTimelineNotifications);
        RaisePropertyChanged(() => ShowContactRequestNotifications);
        RaisePropertyChanged(() => ShowNewMessageNotifications);
        RaisePropertyChanged(() => ShowBirthdayNotifications);
	    }
	  }

    public bool ShowTimelineNotifications
    {
      get { return _notifications.NewTimelineEntriesSubscribed; }
      set
      {
        // The old value is kept so a save request is only sent when the flag actually changes.
        bool tempValue = _notifications.NewTimelineEntriesSubscribed;
        _notifications.NewTimelineEntriesSubscribed = value;
        RaisePropertyChanged(() => Notifications);
        RaisePropertyChanged(() => ShowTimelineNotifications);

        // Setting the same value again, for example when a binding writes back the current state,
        // sends no request.
        if(value != tempValue)
          UpdateNotificationSettings(_notifications);
      }
    }

    public bool ShowContactRequestNotifications
    {
      get { return _notifications.ContactRequestSubscribed; }
      set
      {
        bool tempValue = _notifications.ContactRequestSubscribed;
        _notifications.ContactRequestSubscribed = value;
        RaisePropertyChanged(() => Notifications);
        RaisePropertyChanged(() => ShowContactRequestNotifications);

        if(value != tempValue)
          UpdateNotificationSettings(_notifications);
      }
    }

    public bool ShowNewMessageNotifications
    {
      get { return _notifications.NewMessageSubscribed; }
      set
      {
        bool tempValue = _notifications.NewMessageSubscribed;
        _notifications.NewMessageSubscribed = value;
        RaisePropertyChanged(() => Notifications);
        RaisePropertyChanged(() => ShowNewMessageNotifications);

        if(value != tempValue)
          UpdateNotificationSettings(_notifications);
      }
    }

    public bool ShowBirthdayNotifications
    {
      get { return _notifications.BirthdaySubscribed; }
      set
      {
        bool tempValue = _notifications.BirthdaySubscribed;
        _notifications.BirthdaySubscribed = value;
        RaisePropertyChanged(() => Notifications);
        RaisePropertyChanged(() => ShowBirthdayNotifications);

        if(value != tempValue)
          UpdateNotificationSettings(_notifications);
      }
    }

    /// <summary>
    /// Badge flags are stored only in local Settings and are never sent to the server.
    /// </summary>
    public bool ShowBirthdayBadges
    {
      get { return Settings.ShowBirthdayBadgesEnable; }
      set 
      { 
        Settings.ShowBirthdayBadgesEnable = value; 
        RaisePropertyChanged(() => ShowBirthdayBadges); 
      }
    }

    public bool ShowContactBadges
    {
      get { return Settings.ShowContactBadgesEnable; }
      set 
      { 
        Settings.ShowContactBadgesEnable = value; 
        RaisePropertyChanged(() => ShowContactBadges); 
      }
    }

    public bool ShowMessageBadges
    {
      get { return Settings.ShowMessageBadgesEnable; }
      set 
      { 
        Settings.ShowMessageBadgesEnable = value; 
        RaisePropertyChanged(() => ShowMessageBadges); 
      }
    }

	  public string ApiUrl_Display_Text
	  {
	    get
	    {
	      // Maps the stored server choice to a label; any value other than Live or Alpha throws
	      // InvalidOperationException.
	      switch (Settings.ApiUrl)
	      {
	      	case Settings.Api_Url_Types.Live:
	      		return TextSource.GetText("Server_Live");

        case Settings.Api_Url_Types.Alpha:
	      		return TextSource.GetText("Server_Alpha");
	      			
	        default:
	          throw new System.InvalidOperationException();
	      }
	    }
	  }
	  
	  public string VideoPlayMode_Display_Text
	  {
	    get
	    {
	      // For example, WifiOnly resolves to the text for the key item_videoModePlay_WifiOnly.
	      switch (Settings.AutoPlayVideoMode)
	      {
	      	case Settings.AutoPlay_VideoMode.On:
	      		return TextSource.GetText("item_videoModePlay_CelluarWifi");

          case Settings.AutoPlay_VideoMode.WifiOnly:
	      		return TextSource.GetText("item_videoModePlay_WifiOnly");
	      		
	      	case Settings.AutoPlay_VideoMode.Off:
	      		return TextSource.GetText("item_videoModePlay_Never");

	      	default:
	          throw new System.InvalidOperationException();
	      }
	    }
	  }

    public ICommand LogoutCommand
    {
      // Each read creates a new command instance; the same holds for the other commands below.
      get { return new MvxCommand(Logout); }
    }

	  public ICommand SwitchApiUrlCommand
	  {
      // The typed parameter from the binding selects the server that SwitchApiUrl moves to.
      get { return new MvxCommand<Settings.Api_Url_Types>((UrlType) => SwitchApiUrl(UrlType)); }
    }

	  public ICommand SwitchVideoPlayModeCommand
	  {
	    get { return new MvxCommand<Settings.AutoPlay_VideoMode>((mode) => SwitchVideoPlayMode(mode)); }
	  }

    public ICommand DeleteDatabaseCommand
    {
      get { return new MvxCommand(DeleteDatabase); }
    }

	  private readonly IRequestBuilderService _request;
	  private readonly IMvxJsonRestClient _client;

		public SettingsViewModel(IRequestBuilderService request, IMvxJsonRestClient client)
		{
		  _notifications = new NotificationSettings();

		  _request = request;
		  _client = client;
		}

	  public override void LoadData(bool IgnoreCache)
	  {
	    base.LoadData(IgnoreCache);

	    // This starts the request; the values arrive later through the success callback.
	    FetchNotificationSettings();
	  }

	  private void FetchNotificationSettings()
	  {
	    var request = (CoreJsonRestRequest)_request.BuildRestRequest("users/settings/notifications", RequestBuilderServiceCore.RequestTypes.Get);
	    _client.MakeRequestFor<NotificationSettings>(request,
	      response =>
	      {
	        // Assigning through the property re-notifies every notification toggle with the
	        // server's values.
	        Notifications = response.Result;
	      }, e =>
	      {
	        // A failure is only traced, so the toggles keep whatever values they already had.
	        Mvx.IoCProvider.Resolve<IMvxLog>().Trace(e.Message + "\n" + e.StackTrace);
	      });
	  }

	  private void UpdateNotificationSettings(NotificationSettings notifications)
	  {
	    // Posts the full object, not only the changed flag, and the response replaces the local
	    // copy so the screen shows what the server returned.
	    var request = (CoreJsonRestRequest)_request.BuildRestRequest("users/settings/savenotifications", RequestBuilderServiceCore.RequestTypes.Post, notifications);
	    _client.MakeRequestFor<NotificationSettings>(request,
	      response =>
	      {
	        Notifications = response.Result;
	      }, e =>
	      {
	        Mvx.IoCProvider.Resolve<IMvxLog>().Trace(e.Message + "\n" + e.StackTrace);
	      });
	  }

	  private void Logout()
    {
      ProcessJob.InvokeLoadingBlock(Joker.Job.ProcessingJob.LoadingType.Blocking, async () =>
      {
        // The server logout is awaited before the local database and filters are cleared.
        await Mvx.IoCProvider.Resolve<IAuthService>().TryLogout();
        
        DBHelper.ClearDatabase();
        Settings.ClearFilters();
        
        // Badges are reset on logout only; a server switch does not reset them.
        Mvx.IoCProvider.Resolve<IBadgeNotificationService>().ResetBadges();
                
        await NavigationService.Navigate<WizardViewModel>();
      });
    }

    private void SwitchApiUrl(Settings.Api_Url_Types UrlType)
    {
      // Choosing the server already in use does nothing, so there is no logout and no data loss.
      if(UrlType == Settings.ApiUrl)
        return;

      ProcessJob.InvokeLoadingBlock(Joker.Job.ProcessingJob.LoadingType.Blocking, async () =>
      {
        await Mvx.IoCProvider.Resolve<IAuthService>().TryLogout();
        
        DBHelper.ClearDatabase();
        Settings.ClearFilters();
        
        // The new server is stored only after the old session and local data are gone, and then
        // the welcome wizard opens.
        Settings.ApiUrl = UrlType;

        await NavigationService.Navigate<WizardViewModel>();
      });
      }

	  private void SwitchVideoPlayMode(Settings.AutoPlay_VideoMode mode)
	  {
	    // Going through the property raises notifications for both the mode and its label.
	    AutoPlayVideoMode = mode;
	  }

    private async void DeleteDatabase()
    {
      // The Cleanup reason makes PreloadViewModel clear the database and filters, rerun the
      // preload, and then open the main screen.
      await NavigationService.Navigate<PreloadViewModel, PreloadViewModel.InitParameter>(new PreloadViewModel.InitParameter
      {
        InvokeReason = PreloadViewModel.InvokeReason.Cleanup
      });
    }
	}
}

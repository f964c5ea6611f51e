/*
 * Receives push messages and turns them into local work and notifications. Each payload's
 * "message" string is read both as a PushEntity and as a loose JSON object. Its "type" can start a
 * location sync service or show a nearby-members notification for the current user. Separately, a
 * content-available flag triggers a data preload, after a database clear for silent pushes, and a
 * non-empty alert posts a notification grouped by id and refreshes badge values.
 */
namespace Quatetro.Droid.Services.Gcm
{
	using System.Threading.Tasks;

	using System.Linq;
	using Android.App;
	using Android.Content;
	using Android.Net;
	using Android.OS;
	using Android.Support.V4.App;
	using Android.Gms.Gcm;

    using Enigma.Helpers;
	using Java.Lang;
    using System;
    using Mindscape.Raygun4Net;
    using Newtonsoft.Json;
    using Quatetro.Droid.Global;
    using Quatetro.ViewModels.Common;
    using Quatetro.Services;

    using MvvmCross.Platforms.Android.Presenters;
    using Quatetro.Services.Workflow;
    using Quatetro.Droid.Services.Background;
    using MvvmCross;
    using Quatetro.Droid.Views.Radar;

    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class MessageListenerService: GcmListenerService
    {
        public override void OnCreate()
        {
			// Must run before anything in this service resolves from Mvx.IoCProvider.
			var setup = MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext);
			setup.EnsureInitialized();
			base.OnCreate();
        }

		// Shape of the JSON push payload; the nested aps object maps to PushData.
		class PushEntity
		{
			[JsonProperty("link")]
			public string Link { get; set; }

			[JsonProperty("group_id")]
			public int GroupId { get; set; }

			[JsonProperty("group_alert")]
			public string GroupAlert { get; set; }

			[JsonProperty("aps")]
			public PushData Data { get; set; }

			[JsonProperty("silent")]
			public bool Silent { get; set; }

			public class PushData
			{
				[JsonProperty("sound")]
				public string Sound { get; set; }
				[JsonProperty("alert")]
				public string Alert { get; set; }
				/// <summary>
				/// A value of 1 makes OnMessageReceived refresh local data.
				/// </summary>
				[JsonProperty("content-available")]
				public int availableContent { get; set; }
			}
		}

		// Declared async void, so the caller does not wait for the awaited clear and preload.
		public async override void OnMessageReceived(string from, Bundle data)
        {
            // Get message from data and deserialize.
            var raw = data.GetString("message");
			var entity = JsonConvert.DeserializeObject<PushEntity>(raw);
            var jobj = Newtonsoft.Json.Linq.JObject.Parse(raw);
            // A missing "type" converts to an empty string, so neither branch below runs.
            string type = Convert.ToString(jobj["type"]);
            if (type.Equals("save location"))
            {
                StartService(new Intent(this, typeof(SyncLocationService)));

            }
            else if (type.Equals("nearby members"))
            {
                string userId = Convert.ToString(jobj["userid"]);
                // Shown only when the payload's userid matches the current user's id as text.
                if (userId != null && userId.Equals(Settings.UserId.ToString()))
                {
                    string message = Convert.ToString(jobj["message"]);
                    ShowNotification(this, ConstantsDroid.APP_TITLE, message);
                }
            }
            // Runs independently of type: a value of 1 preloads data, after clearing the database
            // first when the push is silent.
            if (entity.Data.availableContent == 1)
            {
                
                if (entity.Silent)
                {
                    // first clear all local data
                    await DataFetchService.ClearDatabase();
                }

				// direct trigger the background sync
				await DataFetchService.PreloadAndNotify();
            }

            // Only pushes with alert text produce a notification and a badge refresh.
            if (!string.IsNullOrEmpty(entity.Data.Alert))
            {
                SendNotification(entity);
                RefreshBadgeValues();
            }
        }

        void SendNotification(PushEntity entity)
        {
            var builder = new Notification.Builder(this)
                .SetDefaults(NotificationDefaults.All)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetContentTitle(ConstantsDroid.APP_TITLE)
                .SetAutoCancel(true);

			// Active notifications can only be queried from API 23 on; older devices always show
			// the plain alert text.
			if ((int)Build.VERSION.SdkInt >= 23)
			{
				var notifications = ((NotificationManager)GetSystemService(NotificationService)).GetActiveNotifications();

				// If a notification for this group is already showing, the group alert text is
				// used instead. For message links, the link is pointed at the group's messages and
				// a delete intent resets the group when the notification is dismissed.
				if (notifications.Any(x => x.Id == entity.GroupId))
				{
					builder.SetContentText(entity.GroupAlert);
					if (entity.Link.Contains("messages"))
					{
						entity.Link = "wd://messages/0?groupId=" + entity.GroupId;
						var deleteIntent = new Intent(Android.Content.Intent.ActionCall, Android.Net.Uri.Parse("wd://groupReset/" + entity.GroupId));
						var deletePendingIntent = PendingIntent.GetActivity(this, 0, deleteIntent, PendingIntentFlags.OneShot);
						builder.SetDeleteIntent(deletePendingIntent);
					}
				}
				else
				{
					builder.SetContentText(entity.Data.Alert);
				}
			}
			else
			{
				builder.SetContentText(entity.Data.Alert);
			}

			// Tapping opens the link in a new task; the extra marks the launch as coming from a
			// push.
			var taskDetailIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(entity.Link));
			taskDetailIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
			taskDetailIntent.PutExtra("__fromPush", true);
			var pendingIntent = PendingIntent.GetActivity(this, 0, taskDetailIntent, PendingIntentFlags.OneShot);

            builder.SetContentIntent(pendingIntent);
			var manager = (NotificationManager)GetSystemService(NotificationService);
			// The group id serves as notification id, so a later push for the same group replaces
			// the earlier notification.
			manager.Notify(entity.GroupId, builder.Build());
        }

		public void ShowNotification(Context context, string title, string message)
        {
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutBoolean("__fromPush", true);
                Intent resultIntent = new Intent(context, typeof(RadarView));
                resultIntent.PutExtras(bundle);
                
                // Create the TaskStackBuilder and add the intent, which inflates the back stack
                var stackBuilder = Android.Support.V4.App.TaskStackBuilder.Create(context);
                // The back stack comes from RadarView's declared parent, so pressing back leaves
                // the radar view to that parent.
                stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(RadarView)));
                stackBuilder.AddNextIntent(resultIntent);
                // Get the PendingIntent containing the entire back stack
                var pendingIntent = stackBuilder.GetPendingIntent(System.DateTime.Now.Millisecond, (int)PendingIntentFlags.UpdateCurrent);
                var builder = new Notification.Builder(context).SetDefaults(NotificationDefaults.All).SetAutoCancel(true)
                    .SetContentIntent(pendingIntent).SetContentTitle(title)
                    .SetStyle(new Notification.BigTextStyle().BigText(message)).SetSmallIcon(Resource.Drawable.icon).SetContentText(message);
                var notification = builder.Build();
                var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
                notificationManager.Notify(System.DateTime.Now.Millisecond, notification);
            }
            catch (System.Exception e)
            {
                // Failures are only written to the console, and no notification appears.
                System.Console.WriteLine("Error while ShowNotification" + e.Message);
            }
        }

        private void RefreshBadgeValues()
        {
            try
            {
                // Any exception is swallowed, so a failed badge refresh does not affect the rest
                // of message handling.
                Mvx.IoCProvider.Resolve<IBadgeNotificationService>().Notify().RunSynchronously();
               
            }
            catch (System.Exception)
            {

            }
        }
        private void BackgroundFetch()
        {
			// Builds a one-off task for DataFetchService with a zero-to-one-second execution
			// window that requires a connected network.
			var task = ((Android.Gms.Gcm.Task.Builder)new OneoffTask.Builder()
			                                    .SetExecutionWindow(0, 1))
                                                .SetService(Java.Lang.Class.FromType(typeof(DataFetchService)))
                                                .SetRequiredNetwork(Android.Gms.Gcm.Task.NetworkStateConnected)
                                                .SetTag("de.ralmero.wdog").Build();
			var cc = GcmNetworkManager.GetInstance(this);
			cc.Schedule(task);
        }
    }
}

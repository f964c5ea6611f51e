/*
 * Obtains a fresh push registration token on the IntentService worker thread and hands it to
 * IPushService, or has the push service unset the device token if any step fails.
 */
using Plugin.CurrentActivity;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross;
using Android.App;
using Android.Content;
using Quatetro.Services;

namespace Quatetro.Droid.Services.Gcm
{
    [Service(Exported = false)]
    internal class RegistrationIntentService : MvxNativeService
    {
        static object locker = new object();
        private IPushService m_PushService;

        public RegistrationIntentService() : base("RegistrationIntentService")
        {
        }

        /// <summary>
        /// Invoked through reflection from MvxNativeService.OnCreate with an IPushService resolved
        /// from the IoC container, before any intent is handled.
        /// </summary>
        public void Init(IPushService PushService)
        {
            m_PushService = PushService;
        }

        protected override void OnHandleIntent(Intent intent)
        {
            Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegistrationIntentService: Calling InstanceID.GetToken");
            try
            {
                // The static lock stops two registrations in this process from interleaving the
                // delete-and-get sequence.
                lock (locker)
                {
                    // Deleting the instance ID first invalidates its tokens, so GetToken below
                    // creates a new one.
                    Android.Gms.Iid.InstanceID.GetInstance(this).DeleteInstanceID();
                    
                    string token = Android.Gms.Iid.InstanceID.GetInstance(this).GetToken("YOUR_GCM_SENDER_ID", Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope, null);
                    Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegistrationIntentService: GCM Registration Token received");
                    m_PushService.RegisterDeviceToken(token);
                }
            }
            catch
            {
                // Any failure in the delete, the token fetch or the registration lands here, and
                // the push service is told to unset the device token.
                Mvx.IoCProvider.Resolve<IMvxLog>().Trace("RegistrationIntentService: Failed to get a registration token");
                m_PushService?.UnsetDeviceToken();
            }
        }
    }
}

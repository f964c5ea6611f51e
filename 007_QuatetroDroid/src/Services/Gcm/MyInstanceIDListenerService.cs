/*
 * Called when the instance ID token must be refreshed; it starts RegistrationIntentService, which
 * deletes the old ID and registers a new token.
 */
using Android.App;
using Android.Content;

namespace Quatetro.Droid.Services.Gcm
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    internal class MyInstanceIDListenerService : Android.Gms.Iid.InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {
            var intent = new Intent(this, typeof(RegistrationIntentService));
            StartService(intent);
        }
    }
}

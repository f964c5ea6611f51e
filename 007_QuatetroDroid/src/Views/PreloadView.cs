/*
 * Shows the animated splash while PreloadViewModel runs, and is the activity that answers
 * contact-permission requests. OnCreate gives ContactPermissionBridge an action that requests
 * READ_CONTACTS from this activity. OnRequestPermissionsResult then passes the grant back to the
 * bridge under the same request code. It also registers the toast service as a singleton bound to
 * this activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Quatetro.Droid.Utils.Threading;
using Quatetro.ViewModels;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Droid.Support.V7.AppCompat;
using Plugin.Toasts;

namespace Quatetro.Droid.Views
{
	/// <summary>
	/// Preload view.
	/// </summary>
	[Activity(
		Theme = "@style/Theme.Splash",
		NoHistory = false,
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class PreloadView : MvxAppCompatActivity<PreloadViewModel>
	{
		#region FIELDS

		readonly string[] PermissionsContact = {Android.Manifest.Permission.ReadContacts};
		const int RequestContactId = 1337;

		#endregion

		#region ANDROID METHODS

		public PreloadView() : base()
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.preload);

			// The bridge keeps this action, so a request triggered elsewhere is shown from this
			// activity.
			ContactPermissionBridge.Instance.SetRequestAction(() =>
			{
				ActivityCompat.RequestPermissions(this, PermissionsContact, RequestContactId);
			});

			ImageView splashLogo = (ImageView)FindViewById(Resource.Id.image_loading);
			splashLogo.SetBackgroundResource(Resource.Drawable.frame_splah_screen);
			AnimationDrawable logoFrameAnimation = (AnimationDrawable)splashLogo.Background;

			logoFrameAnimation.Start();

			Mvx.IoCProvider.ConstructAndRegisterSingleton<IToastNotificator, ToastNotification>();
			ToastNotification.Init(this);
		}

		/// <summary>
		/// Back is swallowed, so the user can't leave the splash this way.
		/// </summary>
		public override void OnBackPressed()
		{
			//do not allow going back
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
		{
			if (requestCode == RequestContactId)
			{
				// Counts as granted only when results exist and the first one is granted; an
				// interrupted request returns an empty array and counts as denied.
				bool permissionGranted = grantResults.Length > 0 && grantResults[0] == Permission.Granted;
				ContactPermissionBridge.Instance.OnRequestResult(permissionGranted);
			}
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		#endregion
	}
}

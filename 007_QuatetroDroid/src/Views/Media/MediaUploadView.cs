using Android.App;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Media
{
    /// <summary>
    /// Pictures or videos picked for upload, each with its description, and the upload.
    /// </summary>
    [Activity(NoHistory = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class MediaUploadView : PawMenuBaseView<MediaUploadViewModel>
    {
        /// <summary>
        /// Bound one way from the view model: once the upload has finished the screen closes. The
        /// getter always returns false.
        /// </summary>
        public bool UploadFinished
        {
            set
            {
                if (value)
                    OnBackPressed();
            }
            get
            {
                return false;
            }
        }

        public MediaUploadView() : base(Resource.Layout.media_upload_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var set = this.CreateBindingSet<MediaUploadView, MediaUploadViewModel>();
            set.Bind(this).For(v => v.UploadFinished).To(vm => vm.UploadFinished);
            set.Apply();
        }
    }
}

using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using Quatetro.Droid.Dialog;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Media
{
    /// <summary>
    /// Pictures or videos picked for upload, each with its description, and the upload.
    /// </summary>
    [Activity(NoHistory = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class MediaUploadView : PawMenuBaseView<MediaUploadViewModel>
    {
        private MediaPickerDialog m_MediaPicker;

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

        /// <summary>
        /// Bound one way from the view model: a picker type other than None shows the media picker
        /// (camera or library) for pictures or videos. The getter always returns None.
        /// </summary>
        public MediaUploadViewModel.MediaPickerType MediaPickerToShow
        {
            set
            {
                if (value == MediaUploadViewModel.MediaPickerType.None)
                    return;
                m_MediaPicker = new MediaPickerDialog();
                m_MediaPicker.Show(SupportFragmentManager, "MediaPicker",
                    value == MediaUploadViewModel.MediaPickerType.TakeImage || value == MediaUploadViewModel.MediaPickerType.PickImage);
            }
            get
            {
                return MediaUploadViewModel.MediaPickerType.None;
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
            set.Bind(this).For(v => v.MediaPickerToShow).To(vm => vm.MediaPickerToShow);
            set.Apply();
        }

        /// <summary>
        /// The file the picker gave back joins the upload.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            var file = m_MediaPicker?.HandleOnActivityResult(this, requestCode, resultCode, data);
            if (file != null)
                ViewModel.AddFile(file);
        }
    }
}

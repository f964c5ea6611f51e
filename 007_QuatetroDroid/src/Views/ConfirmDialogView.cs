using Android.App;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Quatetro.ViewModels.Dialog;

namespace Quatetro.Droid.Views
{
    /// <summary>
    /// A notice shown as a dialog over the screen that opened it; its button closes it.
    /// </summary>
    [Activity(NoHistory = true, Theme = "@android:style/Theme.Holo.Light.Dialog")]
    internal class ConfirmDialogView : MvxActivity<ConfirmDialogViewModel>
    {
        /// <summary>
        /// Bound one way from the view model: setting it to true closes the dialog. The getter
        /// always returns false.
        /// </summary>
        public bool NavBack
        {
            set
            {
                if (value)
                    Finish();
            }
            get
            {
                return false;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.confirm_dialog_view);

            var set = this.CreateBindingSet<ConfirmDialogView, ConfirmDialogViewModel>();
            set.Bind(this).For(v => v.NavBack).To(vm => vm.NavBack);
            set.Apply();
        }
    }
}

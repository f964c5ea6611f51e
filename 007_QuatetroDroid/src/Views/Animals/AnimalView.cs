using Android.App;
using Android.OS;
using Joker.Droid.Dialog;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using Quatetro.ViewModels.Animals;

namespace Quatetro.Droid.Views.Animals
{
    /// <summary>
    /// An animal's profile: details, pictures, videos, owners, breeders and litters.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class AnimalView : PawMenuBaseView<AnimalViewModel>
    {
        private BindableAlertDialog m_UploadLockHintDlg;

        /// <summary>
        /// Bound one way from the view model: true shows the hint that no more pictures or videos
        /// can be uploaded for the animal, as the premium hint is shown.
        /// </summary>
        public bool ShowUploadLockHint
        {
            get { return false; }
            set
            {
                if (!value)
                    return;
                m_UploadLockHintDlg = new BindableAlertDialog(SupportFragmentManager, GetText("dlg_upload_lock_hint_title"), GetText("lbl_upload_locked"),
                    GetTextGlobal("dlg_ok"), null, new MvxCommand(() => { }), null)
                {
                    Visible = true
                };
            }
        }

        public AnimalView() : base(Resource.Layout.animal_view)
        {
        }

        protected override void OnPause()
        {
            if (m_UploadLockHintDlg != null)
            {
                m_UploadLockHintDlg.Visible = false;
                m_UploadLockHintDlg = null;
            }

            base.OnPause();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A premium video opened by a member without premium shows the premium hint.
            var set = this.CreateBindingSet<AnimalView, AnimalViewModel>();
            set.Bind(this).For(v => v.ShowPremiumHint).To(vm => vm.ShowPremiumHint);
            set.Bind(this).For(v => v.ShowUploadLockHint).To(vm => vm.ShowUploadLockHint);
            set.Apply();
        }
    }
}

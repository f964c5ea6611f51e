using Android.App;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using Quatetro.ViewModels.Animals;

namespace Quatetro.Droid.Views.Animals
{
    /// <summary>
    /// An animal's profile: details, pictures, videos, owners, breeders and litters.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class AnimalView : PawMenuBaseView<AnimalViewModel>
    {
        public AnimalView() : base(Resource.Layout.animal_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A premium video opened by a member without premium shows the premium hint.
            var set = this.CreateBindingSet<AnimalView, AnimalViewModel>();
            set.Bind(this).For(v => v.ShowPremiumHint).To(vm => vm.ShowPremiumHint);
            set.Apply();
        }
    }
}

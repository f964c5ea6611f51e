using Android.App;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Animals
{
    /// <summary>
    /// A litter or a planned litter, with its details and both parents.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class BreedView : PawMenuBaseView<BreedViewModel>
    {
        public BreedView() : base(Resource.Layout.breed_view)
        {
        }
    }
}

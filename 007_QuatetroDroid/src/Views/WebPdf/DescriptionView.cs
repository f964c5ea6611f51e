using Android.App;
using Quatetro.ViewModels.WebPdf;

namespace Quatetro.Droid.Views.WebPdf
{
    /// <summary>
    /// Details of a rule book from the store, with its buy, download or open button.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class DescriptionView : PawMenuBaseView<DescriptionViewModel>
    {
        public DescriptionView() : base(Resource.Layout.description_view)
        {
        }
    }
}

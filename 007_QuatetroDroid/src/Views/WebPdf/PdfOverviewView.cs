using System.Linq;
using Android.App;
using Android.OS;
using Quatetro.ViewModels.WebPdf;

namespace Quatetro.Droid.Views.WebPdf
{
    /// <summary>
    /// Rule books tab of the paw menu: an intro, then the list of rule books to buy, download,
    /// update or open.
    /// </summary>
    [Activity(NoHistory = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    internal class PdfOverviewView : PawMenuBaseView<PdfOverviewViewModel>
    {
        public PdfOverviewView() : base(Resource.Layout.pdf_overview_view)
        {
        }

        /// <summary>
        /// As on the other paw menu tabs, no Up arrow is shown and the rule books tab is selected
        /// without navigating again.
        /// </summary>
        protected override void Init(Bundle savedInstanceState)
        {
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);

            m_Processing_OnTabChange = false;
            m_currentTab = m_lookup
                .Where(o => o.Value.ViewModelType == typeof(PdfOverviewViewModel))
                .First()
                .Value;

            m_currentTab.Tab.Select();
            m_Processing_OnTabChange = true;
        }

        protected override void OnResume()
        {
            base.OnResume();

            Init(null);
        }
    }
}

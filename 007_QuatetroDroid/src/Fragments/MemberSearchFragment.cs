using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Joker.Droid.Controls.ListViewWithHeader;
using Quatetro.ViewModels.Search;
using Quatetro.Services.Workflow;
using Mvx = MvvmCross.Mvx;
using Android.Widget;
using Parcelable = Android.OS.IParcelable;
using Android.Runtime;

namespace Quatetro.Droid.Fragments
{
    /// <summary>
    /// Shares the SearchCategoryViewModel container with the animal search, each keeping scroll
    /// state under its own fragment name.
    /// </summary>
    [MvxFragmentPresentation(typeof(SearchCategoryViewModel), Resource.Id.fl_container_main, AddToBackStack = false)]
    [Register("quatetro.droid.fragments.MemberSearchFragment")]
    public class MemberSearchFragment : BaseFragment<MemberSearchViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_member_search, null);
            ScrollView = view.FindViewById<MvxListViewWithHeader>(Resource.Id.listView);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            //Sorgt dafür, dass nachgeladene items, also hinzugefügte items weiterhin an der richtigen Stelle sind
            //Sonst werden sie nähmlich verschoben da man sich dreht
            ScrollView.PostDelayed(
                () =>
                {
                    // Runs 100 ms after the view is created so the adapter is filled before the
                    // scroll state is applied.
                    var globalworkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
                    if (globalworkflow.HasItemFrom("MemberSearchFragment"))
                    {
                        var savestate = globalworkflow.GetItem<IParcelable>("MemberSearchFragment").Data;
                        (ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(savestate);
                    }
                },
                100
                    ) ;
            
        }

        /// <summary>
        /// The state is saved on every pause so rotation and returning to the screen both restore
        /// it.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            //http://stackoverflow.com/a/17787051
            //Gibt tausend foren wie man das (POS) speichern und wieder holen kann
            //so gehts auch über rotation hinaus denn onCreate greift den batckengine item danach ab
            IParcelable scrollPosition = (ScrollView as MvxListViewWithHeader).OnSaveInstanceState();
            // The key must match the one read in OnViewCreated or the position is lost.
            Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem<IParcelable>("MemberSearchFragment", new WorkflowItem<IParcelable>("ListState", scrollPosition));
        }
    }
}

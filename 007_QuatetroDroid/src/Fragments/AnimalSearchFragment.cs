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
    /// Shown in the SearchCategoryViewModel container without a back stack, so list state survives
    /// through the workflow service.
    /// </summary>
    [MvxFragmentPresentation(typeof(SearchCategoryViewModel), Resource.Id.fl_container_main, AddToBackStack = false)]
    [Register("quatetro.droid.fragments.AnimalSearchFragment")]
    public class AnimalSearchFragment : BaseFragment<AnimalSearchViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_animal_search, null);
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
                    // Delayed by 100 ms so the bound items exist before the stored scroll state is
                    // restored.
                    var globalworkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
                    if (globalworkflow.HasItemFrom("AnimalSearchFragment"))
                    {
                        var savestate = globalworkflow.GetItem<IParcelable>("AnimalSearchFragment").Data;
                        (ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(savestate);
                    }
                },
                100
                );
        }

        /// <summary>
        /// Saves the list state on every pause; the fragment name is the key read back in
        /// OnViewCreated.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            //http://stackoverflow.com/a/17787051
            //Gibt tausend foren wie man das (POS) speichern und wieder holen kann
            //so gehts auch über rotation hinaus denn onCreate greift den batckengine item danach ab
            IParcelable scrollPosition = (ScrollView as MvxListViewWithHeader).OnSaveInstanceState();
            // Overwrites any earlier state under this key, so only the latest pause is restored.
            Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem<IParcelable>("AnimalSearchFragment", new WorkflowItem<IParcelable>("ListState", scrollPosition));
        }
    }
}

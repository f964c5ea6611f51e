/*
 * Shows the favourite breeds list in content_frame for FavoriteViewModel navigation. It carries
 * the list's state across pauses in the global workflow service under the key
 * "FavoriteBreedsFragment". On pause the list's saved instance state is written there, and 100 ms
 * after the view is created it is read back and applied.
 */
namespace Quatetro.Droid.Fragments
{
	using Android.OS;
	using Android.Views;
    using Android.Views.Animations;
    using Android.Widget;

    using Joker.Droid.Controls.ListViewWithHeader;
    using Joker.Droid.Extensions;

    using Quatetro.ViewModels.Common;
    using Quatetro.ViewModels.Favorites;
    using Quatetro.ViewModels.Messages;

    using MvvmCross.Binding.BindingContext;
    using MvvmCross.Platforms.Android;
    using MvvmCross.Platforms.Android.Binding;
    using MvvmCross.Platforms.Android.Binding.BindingContext;
    using MvvmCross.Platforms.Android.Presenters.Attributes;

    using Quatetro.Services.Workflow;
    using MvvmCross;

    [MvxFragmentPresentation(typeof(FavoriteViewModel), Resource.Id.content_frame, false)]
	[Android.Runtime.Register("quatetro.droid.fragments.FavoriteBreedsFragment")]
	public class FavoriteBreedsFragment : BaseFragment<FavoriteBreedsViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The base call still runs so the view model is loaded and the title bound, but its
			// view is replaced by the binding-inflated breeds layout.
			base.OnCreateView(inflater, container, savedInstanceState);
			var view = this.BindingInflate(Resource.Layout.favorites_breeds_view, null);
            // Doubles as the base ScrollView, so the base offset tracking applies to this list
            // too.
            ScrollView = view.FindViewById<MvxListViewWithHeader>(Resource.Id.message_listview);
            return view;
		}
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// Restores only when the workflow service holds an entry for this fragment; the 100 ms
			// delay lets the list fill first.
			ScrollView.PostDelayed(() =>
			{
				var globalWorkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
				if (globalWorkflow.HasItemFrom("FavoriteBreedsFragment"))
				{
					var state = globalWorkflow.GetItem<Android.OS.IParcelable>("FavoriteBreedsFragment").Data;
					(ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(state);
				}
			}, 100);
		}
		public override void OnPause()
		{
			base.OnPause();
			// Saved after base.OnPause so the next view creation can restore the list position.
			var state = (ScrollView as MvxListViewWithHeader).OnSaveInstanceState();
			Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem("FavoriteBreedsFragment", new WorkflowItem<Android.OS.IParcelable>("ListState", state));
		}
	}
}

/*
 * Shows the favourite animals list in content_frame for FavoriteViewModel navigation and keeps the
 * list's state across pauses through the global workflow service, under the key
 * "FavoriteAnimalsFragment". OnPause stores the list's saved instance state there, and
 * OnViewCreated reads it back 100 ms after the view is created.
 */
namespace Quatetro.Droid.Fragments {
	using Android.OS;
	using Android.Views;
	using Android.Views.Animations;
	using Android.Widget;

	using Joker.Droid.Controls.ListViewWithHeader;

	using Quatetro.ViewModels.Common;
	using Quatetro.ViewModels.Favorites;

	using MvvmCross.Binding.BindingContext;
	using MvvmCross.Platforms.Android;
	using MvvmCross.Platforms.Android.Binding;
    using MvvmCross.Platforms.Android.Binding.BindingContext;
    using MvvmCross.Platforms.Android.Presenters.Attributes;

    using Quatetro.Services.Workflow;
    using MvvmCross;

    [MvxFragmentPresentation(typeof(FavoriteViewModel), Resource.Id.content_frame, false)]
	[Android.Runtime.Register("quatetro.droid.fragments.FavoriteAnimalsFragment")]
	public class FavoriteAnimalsFragment : BaseFragment<FavoriteAnimalsViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The base call loads the view model and binds the title; the view it returns is
			// discarded in favour of the binding-inflated layout.
			base.OnCreateView(inflater, container, savedInstanceState);
			var view = this.BindingInflate(Resource.Layout.favorites_animals_view, null);
            // Assigned to the base ScrollView so the base class also saves and restores its scroll
            // offset.
            ScrollView = view.FindViewById<MvxListViewWithHeader>(Resource.Id.message_listview);
            return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// The delay gives the bound list time to fill before its state is restored; without
			// stored state nothing happens.
			ScrollView.PostDelayed(() =>
			{
				var globalWorkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
				if (globalWorkflow.HasItemFrom("FavoriteAnimalsFragment"))
				{
					var state = globalWorkflow.GetItem<Android.OS.IParcelable>("FavoriteAnimalsFragment").Data;
					(ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(state);
				}
			}, 100);
		}
		public override void OnPause()
		{
			base.OnPause();
			// Captures the list's parcelable state and stores it under this fragment's key for the
			// next OnViewCreated.
			var state = (ScrollView as MvxListViewWithHeader).OnSaveInstanceState();
			Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem("FavoriteAnimalsFragment", new WorkflowItem<Android.OS.IParcelable>("ListState", state));
		}
	}
}

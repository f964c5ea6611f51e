/*
 * Shows the message inbox list with a floating button that runs the view model's
 * NewMessageCommand. It binds ShowPremiumHint and NewListLoad from the view model. On pause the
 * list's state goes to the global workflow service, and 100 ms after view creation it is restored.
 * On resume that stored state is also parsed for a position, rounded up to a multiple of ten and
 * passed to LoadDataAsync. When the view model then sets NewListLoad true, the state is applied to
 * the list again.
 */
namespace Quatetro.Droid.Fragments {

	using Android.OS;
	using Android.Views;
	using Android.Views.Animations;
	using Android.Widget;
	using Android.Runtime;

	using Joker.Droid.Controls.ListViewWithHeader;

	using Quatetro.ViewModels;
	using Quatetro.ViewModels.Common;
	using Quatetro.ViewModels.Messages;

	using MvvmCross.Binding.BindingContext;
	using MvvmCross.Platforms.Android;
	using MvvmCross.Platforms.Android.Binding;
    using MvvmCross.Platforms.Android.Binding.BindingContext;
    using MvvmCross.Platforms.Android.Presenters.Attributes;

    using System;
    using Android.App;
    using Android.Support.Design.Widget;
    using Quatetro.Services;
    using MvvmCross;
    using Quatetro.Services.Workflow;

    [MvxFragmentPresentation(typeof(MessageViewModel), Resource.Id.content_frame, false)]
	[Android.Runtime.Register("quatetro.droid.fragments.MessageInboxFragment")]
	public class MessageInboxFragment : BaseFragment<MessageInboxViewModel>
	{
		enum ContextMenu
		{
			ComposeMessage,
		}
		/// <summary>
		/// Same list as ScrollView, held as its concrete type.
		/// </summary>
		MvxListViewWithHeader m_ListView;
		/// <summary>
		/// Set before each reload in ChangeAndResetProcessjobParams and applied when NewListLoad
		/// turns true; null until a resume finds stored state.
		/// </summary>
		private Android.OS.IParcelable Savestate;
		private bool m_NewListLoad = false;
		public bool NewListLoad
		{
			get
			{
				return m_NewListLoad;
			}
			set
			{
				m_NewListLoad = value;
				// Only a true value restores the list; false is just recorded.
				if (value)
				{
					SetListState(Savestate);
				}
			}
		}
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			var inflatedView = this.BindingInflate(Resource.Layout.messages_inbox_view, null);
            // Assigned to both fields so the base class also tracks the scroll offset.
            ScrollView = m_ListView = inflatedView.FindViewById<MvxListViewWithHeader>(Resource.Id.message_listview);

			var set = this.CreateBindingSet<MessageInboxFragment, MessageInboxViewModel>();
			set.Bind(this).For(f => f.ShowPremiumHint).To(vm => vm.ShowPremiumHint);
			set.Bind(this).For(f => f.NewListLoad).To(vm => vm.NewListLoad);
			set.Apply();

			inflatedView.FindViewById<FloatingActionButton>(Resource.Id.write_message_action).Click += (sender, e) =>
			{
				this.ViewModel.NewMessageCommand.Execute(null);
			};

			return inflatedView;
		}
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			ScrollView.PostDelayed(() =>
			{
				var gws = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
				if (gws.HasItemFrom("MessageInboxFragment"))
				{

					var state = gws.GetItem<Android.OS.IParcelable>("MessageInboxFragment").Data;
					(ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(state);

				}
			}, 100);
		}
		public override void OnPause()
		{
			base.OnPause();
			var state = (ScrollView as MvxListViewWithHeader).OnSaveInstanceState();
			Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem("MessageInboxFragment", new WorkflowItem<Android.OS.IParcelable>("ListState", state));
		}
		public override void OnResume()
		{
			base.OnResume();
			// Nothing is reloaded when no state is stored for this fragment.
			ScrollView.PostDelayed(() =>
			{
				var gws = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
				if (gws.HasItemFrom("MessageInboxFragment"))
				{
					var state = gws.GetItem<Android.OS.IParcelable>("MessageInboxFragment").Data;
					ChangeAndResetProcessjobParams(state);
				}
			}, 100);

		}
		private async void ChangeAndResetProcessjobParams(Android.OS.IParcelable state)
		{
			// Reads the state's ToString() text: every space-separated token containing "position"
			// is split on '=' and its second part parsed as an int. The last such token wins, and
			// with none, value stays 0.
			var states = state.ToString().Split(' ');
			var value = 0;
			foreach(string part in states)
			{
				if(part.Contains("position"))
				{
					var str = part.Split('=');
					if(str.Length > 1)
					{
						value = int.Parse(str[1]);
					}
				}
			}
			// Integer division lifts value to the next multiple of ten above it: 0 gives 10, 17
			// gives 20, 20 gives 30.
			value = ((value / 10) + 1) * 10;
			// Stored before the load so NewListLoad can restore it once the view model signals the
			// new list.
			Savestate = state;
			await this.ViewModel.LoadDataAsync(false, value);
		}
		private void SetListState(Android.OS.IParcelable state)
		{
			(ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(state);
		}
	}
}

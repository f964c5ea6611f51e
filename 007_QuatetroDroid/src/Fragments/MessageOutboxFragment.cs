using System;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Joker.Droid.Controls.ListViewWithHeader;
using Quatetro.Services.Workflow;
using Java.Util.Concurrent;
using Android.Runtime;
using Android.Widget;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Messages;
using Mvx = MvvmCross.Mvx;

namespace Quatetro.Droid.Fragments
{
    /// <summary>
    /// Shown inside the MessageViewModel container without a back stack entry, so scroll state is
    /// kept in the global workflow service instead of the fragment back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MessageViewModel), Resource.Id.fl_container_main, AddToBackStack = false)]
    [Register("quatetro.droid.fragments.MessageOutboxFragment")]
    public class MessageOutboxFragment : BaseFragment<MessageOutboxViewModel>
    {
        MvxListViewWithHeader m_ListView;
        IParcelable Savestate;

        /// <summary>
        /// Set from outside once a reload finishes; setting it to true reapplies the list state
        /// captured in ChangeAndResetProcessjobParams.
        /// </summary>
        bool m_NewListLoad;
        public bool NewListLoad
        {
            //Damit es immer nach derselben Satz geht
            get { return m_NewListLoad; }
            set {
                m_NewListLoad = value;
                if (value)
                    SetListState(Savestate);
            }
        }

        /// <summary>
        /// The base view is inflated only for its side effects; the returned layout is the bound
        /// outbox layout.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_messageoutbox, null);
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
                    // The restore runs 100 ms after layout so the adapter has its items before the
                    // saved position is applied.
                    var globalworkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
                    if (globalworkflow.HasItemFrom("MessageOutboxFragment"))
                    {
                        var savestate = globalworkflow.GetItem<IParcelable>("MessageOutboxFragment").Data;
                        (ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(savestate);
                    }
                },
                100
                );
        }

        public override void OnPause()
        {
            base.OnPause();

            //http://stackoverflow.com/a/17787051
            //Gibt tausend foren wie man das (POS) speichern und wieder holen kann
            //so gehts auch über rotation hinaus denn onCreate greift den batckengine item danach ab
            IParcelable scrollPosition = (ScrollView as MvxListViewWithHeader).OnSaveInstanceState();
            // Stored under the fragment name as key, so a later instance of this fragment, after
            // rotation too, finds the same state.
            Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem<IParcelable>("MessageOutboxFragment", new WorkflowItem<IParcelable>("ListState", scrollPosition));
        }

        public override void OnResume()
        {
            base.OnResume();

            ScrollView.PostDelayed(
                () =>
                {
                    var globalworkflow = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
                    if (globalworkflow.HasItemFrom("MessageOutboxFragment"))
                    {
                        var savestate = globalworkflow.GetItem<IParcelable>("MessageOutboxFragment").Data;
                        // Reloads enough pages to reach the saved position before the scroll state
                        // is applied.
                        ChangeAndResetProcessjobParams(savestate);
                        (ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(savestate);
                    }
                },
                100
                );
        }

        /// <summary>
        /// Reads the position out of the list state's text form, rounds it up to whole pages of ten
        /// and reloads that many items.
        /// </summary>
        async void ChangeAndResetProcessjobParams(IParcelable state)
        {
            //Hier wird die Param so schön eingestellt wie es möglich ist
            string[] states = state.ToString().Split(' ');
            int position = 0;
            //So sieht ItemPosition nach OnSaveInstanceState wenn ein Item markiert wird während der OnResume kein Saveinstance sondern der onCreate referfenziert wirdd
            //00:30:44.4632711    [Info][ClassicActivity]:Quatetro.Droid.Activities.ClassicActivity.onResume ListView{2cd9abf8} ItemPosition=-1 ItemId=-1 SelectedItemPosition=2079 SelectedItemId=69571 firstPosition=2079 childPosition=0 childTop=69
            foreach (var item in states)
            {
                // Every token containing "position" is parsed and the last match wins, so the
                // order of tokens in the state text decides which one is used.
                if (item.Contains("position"))
                {
                    var parts = item.Split('=');
                    if (parts.Length > 1)
                    {
                        // Throws if the text after '=' is not an integer, and being async void the
                        // exception is not seen by the caller.
                        position = Int32.Parse(parts[1]);
                    }
                }
            }

            //Hier wird die ausgerechrnete Position auf Pagesize 10 runtergerechnet damit die UI passt, mit einer schritteweite von 10Eintraegen
            position = ((position / 10) + 1) * 10;
            // Kept so NewListLoad can restore the same state after the load completes.
            Savestate = state;
            await ViewModel.LoadDataAsync(false, position);
        }

        /// <summary>
        /// Applies a saved list state directly to the list view.
        /// </summary>
        private void SetListState(IParcelable state)
        {
            //Mögliche lösung: https://stackoverflow.com/a/18223648
            (ScrollView as MvxListViewWithHeader).OnRestoreInstanceState(state);
        }
    }
}

/*
 * Shows the contact-event view model as an expandable list in the main container, without adding
 * to the back stack; view creation inflates the bound layout and stores the list as the base
 * ScrollView.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Quatetro.Services.Workflow;
using Android.Runtime;
using Mvx = MvvmCross.Mvx;
using Parcelable = Android.OS.IParcelable;
using Quatetro.Droid.Controls.ExpListView;
using Quatetro.ViewModels.Contacts;

namespace Quatetro.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(ContactViewModel), Resource.Id.fl_container_main, AddToBackStack = false)]
    [Register("quatetro.droid.fragments.ContactEventFragment")]
    public class ContactEventFragment : BaseFragment<ContactEventViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_contactevent, null);
            // The cast below needs this lookup to return an MvxExpandableListView; the two true
            // entries expand groups 0 and 1 when the view is created.
            ScrollView = view.FindViewById<MvxExpandableListView>(Resource.Id.exList);
            (ScrollView as MvxExpandableListView).ExpandGroups(new bool[] { true, true });
            return view;
        }
    }
}

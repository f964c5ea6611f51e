/*
 * Shows the contact list in the main container and adds one always-visible toolbar action.
 * Enabling the options menu in OnCreateView makes Android call OnCreateOptionsMenu, which adds a
 * localized add-contact item. Selecting that item runs the view model's wizard command, and other
 * items go to the base handler.
 */
using System;
using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Java.Lang;
using Quatetro.Services;
using Quatetro.Droid.Controls.Contacts;
using Android.Runtime;
using Quatetro.ViewModels.Contacts;
using Mvx = MvvmCross.Mvx;

namespace Quatetro.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(ContactViewModel), Resource.Id.fl_container_main, AddToBackStack = false)]
    [Register("quatetro.droid.fragments.ContactListFragment")]
    public class ContactListFragment : BaseFragment<ContactListViewModel>
    {
        /// <summary>
        /// ContactWizard has value 0, which serves as the menu item id when the item is added and
        /// as the id matched on selection.
        /// </summary>
        private enum ContextMenu
        { ContactWizard }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_contactlist, null);

            ScrollView = view.FindViewById<ContactListView>(Resource.Id.contactListView);
            HasOptionsMenu = true;

            return view;
        }



        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            ILangService langService = Mvx.IoCProvider.Resolve<ILangService>();
            string viewmodel = "ContactViewModel";
            // The label comes from the language service by text key, view model name and app name,
            // and the item gets a plus icon.
            menu.Add(0, (int)ContextMenu.ContactWizard, 0, new Java.Lang.String(langService.GetText("btn_contacts_add", viewmodel, "Quatetro"))).SetIcon(Resource.Drawable.plus).SetShowAsAction(ShowAsAction.Always);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == (int)ContextMenu.ContactWizard)
            {
                ViewModel.ShowContactWizardCommand.Execute(null);
                return true;
            }
            
            return base.OnOptionsItemSelected(item);
        }
    }
}

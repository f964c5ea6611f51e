/*
 * Shows one member's profile, with an options menu and a request card whose accept and deny
 * buttons answer a pending contact request. The MvvmCross bindings set in OnCreate tie the view
 * model's current member to the base class's InvalidateOptionMenu_Trigger and its Is_Request flag
 * to the request card, while OnResume binds the thumbnail that picks how the header image is
 * scaled. Accepting or denying works either from the card buttons or from menu items. Both paths
 * run the same view model command and then hide the card.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Quatetro.Droid.Controls;
using Quatetro.Services;
using Quatetro.ViewModels.Members;
using MvvmCross;
using MvvmCross.Binding.BindingContext;

namespace Quatetro.Droid.Views.Members
{
    [Activity(NoHistory = false)]
    internal class MemberView : PawMenuBaseView<MemberViewModel>
    {
        #region Members
        /// <summary>
        /// Backing field for ShouldShowRequestDialog; hiding the card through the buttons or the
        /// menu does not reset it, so it keeps the last value set by the binding.
        /// </summary>
        private bool m_ShouldShowRequestDialog;
        private string m_Thumbnail;
        #endregion

        #region Properties
        public bool ShouldShowRequestDialog
        {
            get => m_ShouldShowRequestDialog;

            // Updates the card's visibility first and stores the value afterwards, so the card
            // follows every change that the Is_Request binding pushes.
            set
            {
                if (value == true)
                    ShowRequestDialog();
                else
                    HideRequestDialog();

                m_ShouldShowRequestDialog = value;
            }
        }
        #endregion

        #region Construction
        public MemberView() : 
            base(Resource.Layout.member_view)
        {
        }
        #endregion

        #region Controller
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Set the bindings
            MvxFluentBindingDescriptionSet<MemberView, MemberViewModel> set = 
                this.CreateBindingSet<MemberView, MemberViewModel>();
            // Each change of CurrentMember pushes a value into the base class property
            // InvalidateOptionMenu_Trigger.
            set.Bind(this).For(vc => vc.InvalidateOptionMenu_Trigger).To(vm => vm.CurrentMember);
            set.Bind(this).For(vc => vc.ShouldShowRequestDialog).To(vm => vm.Is_Request);
            set.Apply();

            // Set the button click handlers
            var btnMessage = FindViewById<Button>(Resource.Id.members_button_accept);
            // Both button handlers hide the card straight away, without waiting for the view model
            // to clear Is_Request.
            btnMessage.Click += (object sender, System.EventArgs args) =>
            {
                ViewModel.AcceptContactRequestCommand.Execute(null);
                HideRequestDialog();
            };

            var btnMember = FindViewById<Button>(Resource.Id.members_button_cancel);
            btnMember.Click += (object sender, System.EventArgs args) =>
            {
                ViewModel.DenyContactRequestCommand.Execute(null);
                HideRequestDialog();
            };
        }
        /// <summary>
        /// Set by the binding made in OnResume: a null thumbnail scales the header with FitCenter,
        /// and any non-null value scales it with CenterCrop.
        /// </summary>
        public string Thumbnail
        {
            get => m_Thumbnail;
            set
            {
                m_Thumbnail = value;

                if (m_Thumbnail == null)
                    SetScaleTypeForHeaderImageView(false);
                else
                    SetScaleTypeForHeaderImageView(true);
            }
        }

        /// <summary>
        /// Creates and applies a new binding set for the thumbnail each time the activity resumes.
        /// The path goes through CurrentMember, so the value follows whichever member is current.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Set the bindings
            MvxFluentBindingDescriptionSet<MemberView, MemberViewModel> set =
                this.CreateBindingSet<MemberView, MemberViewModel>();
            set.Bind(this).For(v => v.Thumbnail).To(vm => vm.CurrentMember.Thumbnail);
            set.Apply();
        }

        protected override void FindScrollView()
        {
            // Assigns the base class's ScrollView and scrolls it to the top, at x 0 and y 0.
            ScrollView = FindViewById<NestedScrollView>(Resource.Id.message_nestedScrollView);
            ScrollView.ScrollTo(0, 0);
        }
        #endregion

        #region Menu
        /// <summary>
        /// The enum values, from SendMessage = 0 through TrashContact = 4, serve as menu item IDs,
        /// which OnOptionsItemSelected maps back to commands.
        /// </summary>
        private enum ContextMenu
        {
            SendMessage,
            SendRequest,
            AcceptRequest,
            DenyRequest,
            TrashContact
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Returning false when there is no view model yet means no menu is shown.
            if (ViewModel == null)
                return false;

            var langService = Mvx.IoCProvider.Resolve<ILangService>();
            // nameof gives the text "MemberViewModel", which the language service uses as the
            // lookup source for every label.
            const string source = nameof(MemberViewModel);

            if (ViewModel.Can_Send_Message)
                menu.Add(0, (int)ContextMenu.SendMessage, 0, new Java.Lang.String(langService.GetText("btn_message_send", source)));

            if (ViewModel.Can_Send_Contact_Request)
                menu.Add(0, (int)ContextMenu.SendRequest, 0, new Java.Lang.String(langService.GetText("btn_request_send", source)));

            if (ViewModel.Is_Request)
            {
                menu.Add(0, (int)ContextMenu.AcceptRequest, 0, new Java.Lang.String(langService.GetText("btn_request_accept", source)));
                menu.Add(0, (int)ContextMenu.DenyRequest, 0, new Java.Lang.String(langService.GetText("btn_request_deny", source)));
                // A pending request adds both answer items and also shows the card, so the card
                // appears each time the menu is rebuilt while Is_Request is true.
                ShowRequestDialog();
            }

            if (ViewModel.Can_Delete_Contact)
                menu.Add(0, (int)ContextMenu.TrashContact, 0, new Java.Lang.String(langService.GetText("btn_request_trash", source)));

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Every item with a known ID runs its command and returns true; accept and deny also
            // hide the card, as the buttons do, and any other ID goes to the base class.
            switch (item.ItemId)
            {
                case (int)ContextMenu.SendMessage:
                    ViewModel.SendMessageCommand.Execute(null);
                    return true;
                case (int)ContextMenu.SendRequest:
                    ViewModel.SendContactRequestCommand.Execute(null);
                    return true;
                case (int)ContextMenu.AcceptRequest:
                    ViewModel.AcceptContactRequestCommand.Execute(null);
                    HideRequestDialog();
                    return true;
                case (int)ContextMenu.DenyRequest:
                    ViewModel.DenyContactRequestCommand.Execute(null);
                    HideRequestDialog();
                    return true;
                case (int)ContextMenu.TrashContact:
                    ViewModel.DeleteContactCommand.Execute(null);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Looks the header view up by ID on each call. Passing true crops the image to fill the
        /// view, and passing false fits the whole image inside it.
        /// </summary>
        private void SetScaleTypeForHeaderImageView(bool imageReady)
        {
            var _imgHeader = FindViewById<BlurImageView>(Resource.Id.members_headerImageView);

            if (imageReady == true)
                _imgHeader.SetScaleType(ImageView.ScaleType.CenterCrop);
            else
                _imgHeader.SetScaleType(ImageView.ScaleType.FitCenter);
        }

        private void HideRequestDialog()
        {
            // Invisible hides the card but keeps its space in the layout, whereas Gone would
            // remove that space.
            FindViewById<CardView>(Resource.Id.request_dialog_holder).Visibility = ViewStates.Invisible;
        }

        private void ShowRequestDialog()
        {
            FindViewById<CardView>(Resource.Id.request_dialog_holder).Visibility = ViewStates.Visible;
        }
        #endregion
    }
}

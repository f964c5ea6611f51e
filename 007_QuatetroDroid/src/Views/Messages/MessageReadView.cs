/*
 * Shows one message and offers actions that depend on its type through the options menu. Init
 * binds the view model's busy flag, current message and premium hint to this activity, then
 * creates the spinner dialog that IsBusy shows and hides. OnCreateOptionsMenu adds items whose IDs
 * come from the ContextMenu enum, and OnOptionsItemSelected maps those same IDs back to view model
 * commands, so the two switches must stay in step. The dialog is shared by IsBusy and OnPause.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Joker.Droid;
using static Quatetro.Domains.Message;
using Quatetro.ViewModels.Messages;
using MvvmCross;
using MvvmCross.Binding.BindingContext;

namespace Quatetro.Droid.Views.Messages
{
    [Android.App.Activity(NoHistory = false)]
    class MessageReadView : PawMenuBaseView<MessageReadViewModel>
    {
        /// <summary>
        /// Values serve as Android menu item IDs and must stay distinct, because
        /// OnOptionsItemSelected tells items apart only by ItemId and hands any unmatched ID to the
        /// base class.
        /// </summary>
        private enum ContextMenu
        {
            EventParticipate = 0,
            EventVisit = 1,
            EventTentative = 2,
            EventDeny = 3,

            RequestAccept = 4,
            RequestDeny = 5,

            MessageUnread = 6,
            MessageReplyTo = 7,
            MessageDelete = 8
        }

        /// <summary>
        /// Null until Init_ProgressDialog runs at the end of Init.
        /// </summary>
        ProgressDialog m_ProgressDialog;

        public bool IsBusy
        {
            // The getter always reports false; only the setter matters, as the binding target for
            // ProcessJob.IsBusy.
            get { return false; }
            set
            {
                // Returns early while the dialog does not exist yet, which is the case when Apply
                // in Init pushes the first value, since Init_ProgressDialog runs afterwards.
                if (m_ProgressDialog == null) return;

                if (true == value)
                {
                    m_ProgressDialog.Show();
                }
                else
                {
                    // Dismissing only when showing makes a false value while idle a no-op.
                    if (m_ProgressDialog.IsShowing)
                    {
                        m_ProgressDialog.Dismiss();
                    }
                }
            }
        }

        public MessageReadView() : base(Resource.Layout.MessageDetailsView)
        {
        }

        protected override void Init(Bundle savedInstanceState)
        {
            base.Init(savedInstanceState);

            var bindings = this.CreateBindingSet<MessageReadView, MessageReadViewModel>();
            bindings.Bind(this)
                .For(p => p.IsBusy)
                .To(vm => vm.ProcessJob.IsBusy);

            // Each change of CurrentMessage is pushed to the base view's trigger property; the
            // menu built in OnCreateOptionsMenu depends on that message's type.
            bindings.Bind(this).
                For(vc => vc.InvalidateOptionMenu_Trigger).To(vm => vm.CurrentMessage);

            bindings.Bind(this).For(f => f.ShowPremiumHint).To(vm => vm.ShowPremiumHint);

            bindings.Apply();

            Init_ProgressDialog();
        }

        protected override void OnPause()
        {
            base.OnPause();

            // The dialog is not cancelable, so it is dismissed here rather than left over the
            // paused activity; a later true from IsBusy shows it again.
            if (m_ProgressDialog.IsShowing) m_ProgressDialog.Dismiss();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Returning false shows no menu while there is no view model.
            if (ViewModel == null)
                return false;

            var langService = Mvx.IoCProvider.Resolve<Quatetro.Services.ILangService>();
            var key = nameof(MessageReadViewModel);

            // A null message or an unlisted type adds no items but still returns true. For example
            // a Normal message gets items 6, 7 and 8, a ReadOnly one only item 8.
            switch (ViewModel.CurrentMessage?.MessageType)
            {
                case Message_Type.EventCenterRequest:
                    // Labels are looked up by key in the view model's text section and wrapped in
                    // Java strings to use the ICharSequence overload of Add.
                    menu.Add(0, (int)ContextMenu.EventParticipate, 0, new Java.Lang.String(langService.GetText("btn_event_participate", key)));
                    menu.Add(0, (int)ContextMenu.EventVisit, 0, new Java.Lang.String(langService.GetText("btn_event_visit", key)));
                    menu.Add(0, (int)ContextMenu.EventTentative, 0, new Java.Lang.String(langService.GetText("btn_event_tentative", key)));
                    menu.Add(0, (int)ContextMenu.EventDeny, 0, new Java.Lang.String(langService.GetText("btn_event_deny", key)));
                    break;
                case Message_Type.ContactRequest:
                    menu.Add(0, (int)ContextMenu.RequestAccept, 0, new Java.Lang.String(langService.GetText("btn_request_accept", key)));
                    menu.Add(0, (int)ContextMenu.RequestDeny, 0, new Java.Lang.String(langService.GetText("btn_request_deny", key)));
                    break;
                case Message_Type.Normal:
                    menu.Add(0, (int)ContextMenu.MessageUnread, 0, new Java.Lang.String(langService.GetText("btn_message_unread", key)));
                    menu.Add(0, (int)ContextMenu.MessageReplyTo, 0, new Java.Lang.String(langService.GetText("btn_message_reply", key)));
                    menu.Add(0, (int)ContextMenu.MessageDelete, 0, new Java.Lang.String(langService.GetText("btn_message_delete", key)));
                    break;
                case Message_Type.ReadOnly:
                    menu.Add(0, (int)ContextMenu.MessageDelete, 0, new Java.Lang.String(langService.GetText("btn_message_delete", key)));
                    break;
            }

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Each case runs the command matching the ID added in OnCreateOptionsMenu, passing no
            // parameter, and reports the item as handled.
            switch (item.ItemId)
            {
                case (int)ContextMenu.EventParticipate:
                    ViewModel.ParticipateMessageEventCommand.Execute(null);
                    return true;
                case (int)ContextMenu.EventVisit:
                    ViewModel.VisitMessageEventCommand.Execute(null);
                    return true;
                case (int)ContextMenu.EventTentative:
                    ViewModel.PendingMessageEventCommand.Execute(null);
                    return true;
                case (int)ContextMenu.EventDeny:
                    ViewModel.DenyMessageEventCommand.Execute(null);
                    return true;

                case (int)ContextMenu.RequestAccept:
                    ViewModel.AcceptMessageContactCommand.Execute(null);
                    return true;
                case (int)ContextMenu.RequestDeny:
                    ViewModel.DenyMessageContactCommand.Execute(null);
                    return true;

                case (int)ContextMenu.MessageUnread:
                    ViewModel.UnreadNormalMessageCommand.Execute(null);
                    return true;
                case (int)ContextMenu.MessageReplyTo:
                    ViewModel.ReplyToNormalMessageCommand.Execute(null);
                    return true;
                case (int)ContextMenu.MessageDelete:
                    ViewModel.DeleteMessageCommand.Execute(null);
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        private void Init_ProgressDialog()
        {
            var langService = Mvx.IoCProvider.Resolve<Quatetro.Services.ILangService>();
            m_ProgressDialog = new ProgressDialog(this);
            // Back and outside taps cannot close it; only a false IsBusy or OnPause dismisses it.
            m_ProgressDialog.SetCancelable(false);
            m_ProgressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            m_ProgressDialog.SetMessage(langService.GetText("dlg_loading_message", nameof(MessageReadViewModel)));
        }
    }
}

/*
 * Wraps one inbox message for display, holding its short-formatted creation date, a checkbox state
 * and display fields, and exposing commands that hand each action back to the parent inbox view
 * model. The delete and unread commands find this item by its position in the parent's MessageList
 * and pass that index on, so they rely on the container being in that list.
 */
using Echo.Utils;
using Quatetro.Domains;
using Quatetro.ViewModels.Members;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using System;
using System.Windows.Input;

namespace Quatetro.ViewModels.Messages
{
    public class MessageInboxContainer : Utils.BaseContainer<MessageInboxViewModel, Domains.Message>
    {
        bool m_ItemChecked = false;

        public string CreateDate { get; private set; }

        public bool ItemChecked
        {
            get => m_ItemChecked;
            set
            {
                m_ItemChecked = value;
                RaisePropertyChanged(() => ItemChecked);
            }
        }
        public string DisplayedName { get; set; }
        public string DisplayedThumbnail { get; set; }
        public Domains.Member.AccountTypes DisplayedAccountType { get; set; }

        public MessageInboxContainer(MessageInboxViewModel Parent_ViewModel, Domains.Message Base_Message) : base(Parent_ViewModel, Base_Message)
        {
            CreateDate = Base_Message.CreatedAt_ShortFormatted;
            // Going through the property rather than the field also raises the change notification
            // for the starting state.
            ItemChecked = false;
        }

        public ICommand CheckMessageCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // The flag is flipped before the parent is told, so CheckMessage already sees
                    // the new checked state of this item.
                    ItemChecked = !ItemChecked;
                    ParentViewModel.CheckMessage();
                });
            }
        }

        public ICommand ClickCommand
        {
            get
            {
                return new MvxCommand(() => ParentViewModel.ViewMessage(this));
            }
        }

        public ICommand DeleteItemCommand
        {
            get
            {
                return new MvxCommand(() => {
                    // IndexOf gives -1 when this container is not in the list, and that value is
                    // passed on unchanged.
                    var Index = ParentViewModel.MessageList.IndexOf(this);
                    ParentViewModel.DeleteMessage(Index);
                });
            }
        }

        public ICommand UnreadItemCommand
        {
            get
            {
                return new MvxCommand(() => {
                    var Index = ParentViewModel.MessageList.IndexOf(this);
                    ParentViewModel.ToggleReadStatus(Index);
                });
            }
        }

        public void Reset()
        {
            ItemChecked = false;
        }

        public void ToggleReadStatus()
        {
            // The change is raised for BaseEntity as a whole, so bindings re-read the wrapped
            // message and pick up the new read flag.
            BaseEntity.IsRead = !BaseEntity.IsRead;
            this.RaisePropertyChanged(() => BaseEntity);
        }
    }
}

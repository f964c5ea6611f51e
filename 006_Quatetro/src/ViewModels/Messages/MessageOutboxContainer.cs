/*
 * Wraps one outbox Message as a list row and sends the user's actions back to the owning
 * MessageOutboxViewModel. Checking flips ItemChecked before the parent's CheckMessage runs, so the
 * parent reads the new state. Clicking asks the parent to view this row. Deleting looks up the
 * row's position in the parent's MessageList and deletes by that index.
 */
using System;
using System.Windows.Input;
using MvvmCross.Commands;
using Quatetro.Domains;
using Quatetro.ViewModels.Messages;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Messages
{
	public class MessageOutboxContainer : BaseContainer<MessageOutboxViewModel, Message>
	{
		public MessageOutboxContainer(MessageOutboxViewModel Parent_ViewModel, Message Base_Message) : base(Parent_ViewModel, Base_Message)
		{
			// CreateDate has a private setter and is set only here, so it keeps the short date
			// from construction time.
			CreateDate = Base_Message.CreatedAt_ShortFormatted;
			ItemChecked = false;
		}

		public ICommand CheckMessageCommand
		{
            get
            {
                return new MvxCommand(() =>
                {
					ItemChecked = !ItemChecked;
					ParentViewModel.CheckMessage();
                });
            }
		}

		public ICommand ClickCommand
		{
            get
            {
                return new MvxCommand(() =>
                {
					ParentViewModel.ViewMessage(this);
                });
            }
		}

		public ICommand DeleteItemCommand
		{
            get
            {
                return new MvxCommand(() =>
                {
					// The position is looked up on each delete rather than stored, so it follows
					// any reordering of MessageList since the row was built.
					var index = ParentViewModel.MessageList.IndexOf(this);
					ParentViewModel.DeleteMessage(index);
                });
            }
		}

		/// <summary>
		/// Always false, so a view bound to it keeps the selector hidden on outbox rows.
		/// </summary>
		public bool MessageSelectorVisible
		{
			get
			{
				return false;
			}
		}

		public string CreateDate { get; private set; }

		private bool m_ItemChecked = false;		
        /// <summary>
        /// Raises a change notification on every set, even when the value does not change.
        /// </summary>
        public bool ItemChecked
        {
            get
            {
                return m_ItemChecked;
            }
            set
            {
				m_ItemChecked = value;
                RaisePropertyChanged(() => ItemChecked);
            }
        }

		public string DisplayedName { get; set; }

		public string DisplayedThumbnail { get; set; }

		public Member.AccountTypes DisplayedAccountType { get; set; }

		public bool DummyBoolForOutboxReadIndicatorBecauseTheCellIsTooStupid { get; set; }

		/// <summary>
		/// Clears the check mark through the property, so bound views are notified.
		/// </summary>
		public void Reset()
		{
			ItemChecked = false;
		}
	}
}

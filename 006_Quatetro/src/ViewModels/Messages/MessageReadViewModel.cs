/*
 * Shows one inbox or outbox message and runs the actions a reader can take on it. Prepare must run
 * first: it stores the message ID and mailbox type that LoadDataAsync uses to fetch the message,
 * and that the Interest properties use to choose between sender and receiver. Loading marks an
 * unread message as read and asks the inbox list to refresh. The unread, delete, event and contact
 * actions share one flow. Each shows a global busy indicator and calls a data service. On a server
 * error it deletes the local copy of the message and reports an error. It then stops the indicator
 * and navigates to MessageViewModel.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo.Exceptions;
using Joker.Job;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Network.Contact;
using Quatetro.Services.Network.Event;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.Services.Network.Message;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;

namespace Quatetro.ViewModels.Messages
{
	public class MessageReadViewModel : BaseJobViewModel, IMvxViewModel<MessageReadViewModel.InitParameter>
	{
		/// <summary>
		/// Navigation payload; Prepare copies both values into fields before anything is loaded.
		/// </summary>
		public class InitParameter : IInitParameter
		{
			public int Message_ID { get; set; }	
			public Message.Mailbox_Type MailboxType{ get; set; }
		}

		private readonly IMessageDataService m_DataService;

		private int m_Message_ID;
		private Message.Mailbox_Type m_CurrentMailboxType;
		private Message m_CurrentMessage;
		/// <summary>
		/// The setter also raises notifications for all four Interest properties, because each of
		/// them reads m_CurrentMessage.
		/// </summary>
		public Message CurrentMessage
		{
			get
			{
				return m_CurrentMessage;
			}
			private set
			{
				m_CurrentMessage = value;
                RaisePropertyChanged(() => CurrentMessage);
                RaisePropertyChanged(() => InterestPersonNameLabel);
                RaisePropertyChanged(() => InterestPersonName);
                RaisePropertyChanged(() => InterestPersonAccountType);
                RaisePropertyChanged(() => InterestPersonThumbnail);
			}
		}

		/// <summary>
		/// The label, name, account type and thumbnail all switch on the mailbox type. For an inbox
		/// message the person shown is the sender, for an outbox message the receiver. Any other
		/// mailbox value gives null here.
		/// </summary>
		public string InterestPersonNameLabel
		{
			get
			{
				switch(m_CurrentMailboxType)
				{
					case Message.Mailbox_Type.Inbox:
						return TextSource.GetText("lbl_from");
					case Message.Mailbox_Type.Outbox:
						return TextSource.GetText("lbl_to");
					default:
						return null;
				}
			}
		}

		public string InterestPersonName
		{
			get
			{
				switch (m_CurrentMailboxType)
				{
					case Message.Mailbox_Type.Inbox:
						return m_CurrentMessage?.SenderName;
					case Message.Mailbox_Type.Outbox:
						return m_CurrentMessage?.ReceiverName;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Falls back to Classic both when no message is loaded and when the mailbox type is
		/// neither Inbox nor Outbox.
		/// </summary>
		public Member.AccountTypes InterestPersonAccountType
		{
			get
			{
				switch (m_CurrentMailboxType)
				{
					case Message.Mailbox_Type.Inbox:
						return m_CurrentMessage?.SenderAccountType ?? Member.AccountTypes.Classic;
					case Message.Mailbox_Type.Outbox:
						return m_CurrentMessage?.ReceiverAccountType ?? Member.AccountTypes.Classic;
					default:
						return Member.AccountTypes.Classic;
				}
			}
		}

		public string InterestPersonThumbnail
		{
			get
			{
				switch (m_CurrentMailboxType)
				{
					case Message.Mailbox_Type.Inbox:
						return m_CurrentMessage?.SenderThumbnail;
					case Message.Mailbox_Type.Outbox:
						return m_CurrentMessage?.ReceiverThumbnail;
					default:
						return null;
				}
			}
		}

		public ICommand SelectInterestPersonCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					// For a mailbox type other than Inbox or Outbox, memberId stays 0 and
					// ShowMember still navigates with that ID.
					int memberId = 0;

					switch(m_CurrentMailboxType)
					{
						case Message.Mailbox_Type.Inbox:
							memberId = CurrentMessage.SenderID;
							break;
						case Message.Mailbox_Type.Outbox:
							memberId = CurrentMessage.ReceiverID;
							break;
					}

					ShowMember(memberId);
				});
			}
		}

		/// <summary>
		/// Like the other command getters here, this builds a new MvxCommand on every read instead
		/// of caching one.
		/// </summary>
		public ICommand AcceptMessageContactCommand
		{
			get
			{
				return new MvxCommand(AcceptContactMessage);
			}
		}

		public ICommand DenyMessageContactCommand
		{
			get
			{
				return new MvxCommand(DenyContactMessage);
			}
		}

		public ICommand ParticipateMessageEventCommand
		{
			get
			{
				return new MvxCommand(ParticipationEventMessage);
			}
		}

		public ICommand VisitMessageEventCommand
		{
			get
			{
				return new MvxCommand(VisitEventMessage);
			}
		}

		public ICommand PendingMessageEventCommand
		{
			get
			{
				return new MvxCommand(ParticipationPossibleEventMessage);
			}
		}

		public ICommand DenyMessageEventCommand
		{
			get
			{
				return new MvxCommand(DenyEventMessage);
			}
		}

		public ICommand UnreadNormalMessageCommand
		{
			get
			{
				return new MvxCommand(UnreadNormalMessage);
			}
		}

		public ICommand ReplyToNormalMessageCommand
		{
			get
			{
				return new MvxCommand(ReplyToNormalMessage);
			}
		}

		public ICommand DeleteMessageCommand
		{
			get
			{
				return new MvxCommand(DeleteMessage);
			}
		}

		/// <summary>
		/// async void: the navigation is awaited inside, but the caller gets no task to observe
		/// completion or failure.
		/// </summary>
		private async void ShowMember(int memberId)
		{
			await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter()
			{
				Member_ID = memberId
			});
		}

		public MessageReadViewModel(IMessageDataService DataService)
		{
			m_DataService = DataService;
		}

		/// <summary>
		/// Only stores the parameters; nothing is fetched until LoadDataAsync runs.
		/// </summary>
		public void Prepare(InitParameter parameter)
		{
			m_Message_ID = parameter.Message_ID;
			m_CurrentMailboxType = parameter.MailboxType;
		}

		public override async Task LoadDataAsync(bool IgnoreCache)
		{
			try
			{
				// Goes through the property setter, so every bound Interest value refreshes. A
				// null result leaves the screen empty and skips the read-status update.
				CurrentMessage = await m_DataService.Get(m_Message_ID, IgnoreCache, m_CurrentMailboxType);

				if (CurrentMessage != null)
				{
					RaisePropertyChanged(() => CurrentMessage);

					// Only an unread message triggers a server update and a refresh request, so
					// reopening a read message sends nothing. The request always targets the inbox
					// list, whatever the mailbox type.
					if(!CurrentMessage.IsRead)
					{
						await m_DataService.UpdateReadStatus(CurrentMessage, true);
						RaisePropertyChanged(() => CurrentMessage);
						m_MessengerService.Publish(new RefreshRequest(this, typeof(MessageInboxViewModel)));
					}
				}
			}
			catch (ServerErrorException e) when (e.ServerError != null)
            {
				// Only server errors that carry a ServerError object land here; other exceptions
				// propagate. The message is treated as gone on the server, so any local copy with
				// the same ID is removed.
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				// NavigateBack is called before OnError, so the error is raised while the screen
				// is being left.
				NavigateBack();
	            OnError(new MessageNotFoundException(GlobalTextSource.GetText("exception_message_not_found"), e));
            }
		}

		/// <summary>
		/// The reply is always addressed to the sender and carries the original body, subject and
		/// formatted date. MessageWriteViewModel.Prepare turns these into a quoted body and a "Re:"
		/// subject.
		/// </summary>
		public async void ReplyToNormalMessage()
		{
			await NavigationService.Navigate<MessageWriteViewModel, MessageWriteViewModel.InitParameter>(new MessageWriteViewModel.InitParameter()
			{
				Member_ID = CurrentMessage.SenderID,
				Member_Name = CurrentMessage.SenderName,
				Reply_Type = MessageWriteViewModel.ReplyType.NormalMessage,
				Message = CurrentMessage.Body,
				Subject = CurrentMessage.Subject,
				CreationDate = CurrentMessage.CreatedAt_Formatted
			});
		}

		public async void UnreadNormalMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				// If this throws a server error, the local copy is deleted and a not-found error
				// is reported. The indicator stop, the navigation and the inbox refresh below
				// still run.
				await m_DataService.UpdateReadStatus(CurrentMessage, false);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				OnError(new MessageNotFoundException(GlobalTextSource.GetText("exception_message_not_found"), e));
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
			m_MessengerService.Publish(new RefreshRequest(this, typeof(MessageInboxViewModel)));
		}

		/// <summary>
		/// Same busy, try and repository-cleanup flow as UnreadNormalMessage, but calls the
		/// service's DeleteMessage instead.
		/// </summary>
		public async void DeleteMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				await m_DataService.DeleteMessage(CurrentMessage);	
			}
			catch (ServerErrorException e) when (e.ServerError != null)
            {
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				OnError(new MessageNotFoundException(GlobalTextSource.GetText("exception_message_not_found"), e));
            }

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();

			// The refresh request goes to the list matching the mailbox the message was opened
			// from. Any other mailbox type publishes nothing.
			switch(m_CurrentMailboxType)
			{
				case Message.Mailbox_Type.Inbox:
					m_MessengerService.Publish(new RefreshRequest(this, typeof(MessageInboxViewModel)));
					break;
				case Message.Mailbox_Type.Outbox:
					m_MessengerService.Publish(new RefreshRequest(this, typeof(MessageOutboxViewModel)));
					break;
			}
		}

		public async void ParticipationEventMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				// The event actions pass CurrentMessage.MessageRefId, not m_Message_ID, to an
				// IEventRequestDataService resolved from the IoC container on each call. Unlike
				// unread and delete, they publish no refresh request after navigating.
				await Mvx.IoCProvider.Resolve<IEventRequestDataService>().AcceptParticipate(CurrentMessage.MessageRefId);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				OnError(new EventNotFoundException(GlobalTextSource.GetText("exception_event_not_found"), e));
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
		}

		/// <summary>
		/// Same flow as ParticipationEventMessage, but calls AcceptVisit.
		/// </summary>
		public async void VisitEventMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				await Mvx.IoCProvider.Resolve<IEventRequestDataService>().AcceptVisit(CurrentMessage.MessageRefId);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				OnError(new EventNotFoundException(GlobalTextSource.GetText("exception_event_not_found"), e));
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
		}

		/// <summary>
		/// Same flow as ParticipationEventMessage, but calls AcceptTentative.
		/// </summary>
		public async void ParticipationPossibleEventMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				await Mvx.IoCProvider.Resolve<IEventRequestDataService>().AcceptTentative(CurrentMessage.MessageRefId);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				OnError(new EventNotFoundException(GlobalTextSource.GetText("exception_event_not_found"), e));
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
		}

		/// <summary>
		/// Same flow as ParticipationEventMessage, but calls DeleteRequest.
		/// </summary>
		public async void DenyEventMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				await Mvx.IoCProvider.Resolve<IEventRequestDataService>().DeleteRequest(CurrentMessage.MessageRefId);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

				OnError(new EventNotFoundException(GlobalTextSource.GetText("exception_event_not_found"), e));
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
		}
		/// <summary>
		/// Unlike the event actions, the error passed to OnError depends on the server error number.
		/// Error number 20001 becomes an accept failure and any other number becomes
		/// user-not-found. The processing stop and the navigation below still run in that case.
		/// </summary>
		public async void AcceptContactMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);

			try
			{
				// The contact request service is resolved on each call and given MessageRefId
				// rather than the message's own ID.
				await Mvx.IoCProvider.Resolve<IContactRequestDataService>().AcceptRequest(CurrentMessage.MessageRefId);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				// The local message is deleted for every server error, including the accept-failed
				// case, before the error type is chosen.
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}

                if (e.ServerError.ErrorNumber == (int)CommonApiErrors.ContactAcceptFailed)
                {
                    OnError(new ContactAcceptFailedException(GlobalTextSource.GetText("exception_contact_accept_failed")));
                }
                else
                {
                    OnError(new UserNotFoundException(GlobalTextSource.GetText("exception_user_not_found")));
                }
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
		}

		/// <summary>
		/// Same error pattern as accept, except that the code checked is 20002 and it becomes a
		/// decline failure.
		/// </summary>
		public async void DenyContactMessage()
		{
			ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.Global);
			try
			{
				await Mvx.IoCProvider.Resolve<IContactRequestDataService>().DeleteRequest(CurrentMessage.MessageRefId);
			}
			catch(ServerErrorException e) when (e.ServerError != null)
			{
				// As in accept, the local copy is removed before the decline error type is chosen.
				Message invalidMessage = m_DataService.Repository.Find(m_Message_ID);

				if(invalidMessage != null)
				{
					m_DataService.Repository.Delete(invalidMessage);
				}
				
				if(e.ServerError.ErrorNumber == (int)CommonApiErrors.ContactDeclineFailed)
				{
					OnError(new ContactDeclineFailedException(GlobalTextSource.GetText("exception_contact_decline_failed")));
				}
				else
				{
					OnError(new UserNotFoundException(GlobalTextSource.GetText("exception_user_not_found")));
				}
			}

			ProcessJob.OnProcessingStopped();
			await NavigationService.Navigate<MessageViewModel>();
		}		
	}
}

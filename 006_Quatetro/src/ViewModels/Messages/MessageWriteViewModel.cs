/*
 * Composes a new message or a reply and sends it to one or more recipients. Prepare runs first.
 * Given a member ID and name, it seeds the recipient list and, for replies, builds a quoted body
 * and a "Re:" subject; without them it only sets the "new" title. Setting Filter starts a member
 * search on the text after the last comma, and the results fill Contacts. SendMessage checks that
 * title, text and recipients are present, sends them through the message service and navigates
 * back. RecipientContainer rows call RemoveRecipient when tapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Echo.Entities;
using Echo.Services.Network.ChangeData;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Network.Message;
using Quatetro.Services.Network.Search;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using Quatetro.Utils.Exceptions;
using MvvmCross.Commands;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace Quatetro.ViewModels.Messages
{
	public class MessageWriteViewModel : BaseJobViewModel, IMvxViewModel<MessageWriteViewModel.InitParameter>
	{
		/// <summary>
		/// RemoveRecipient ignores removals while Reply_Type holds either contact-request value;
		/// only NormalMessage lets the list change.
		/// </summary>
		public enum ReplyType
		{
			NormalMessage,
			AcceptContactRequest,
			DenyContactRequest
		}

		public class InitParameter : IInitParameter
		{
			public int Member_ID { get; set; }
			public ReplyType Reply_Type { get; set; }
			public string Member_Name { get; set; }
			public string Message { get; set; }
			public string Subject { get; set; }
			public string CreationDate { get; set; }
		}

		/// <summary>
		/// Each search asks for at most 10 members, starting at the first result.
		/// </summary>
		public const int SEARCH_LIMIT	= 10;
		public const int SEARCH_OFFSET	= 0;

		#region Variables

		protected readonly IMessageDataService m_MessageService;
		protected readonly IGlobalWorkflowService m_WorkflowService;
		protected readonly ISearchDataService m_SearchService;

		private ReplyType m_Reply_Type;

		private string m_Filter;
		private string m_MessageTitle;
		private string m_MessageText;
		private int m_MessageLength;

		private Contact m_AddToken;

		private string m_SourcePath;

		private ICommand m_SendMessageCommand;

		/// <summary>
		/// Together with m_LockObject this lets only one search run at a time. Text entered while a
		/// search is in flight is not queued; it is dropped.
		/// </summary>
		protected bool m_IsQuerying;

		protected object m_LockObject = new object();

		#endregion

		public string Filter
		{
			get 
			{ 
				return m_Filter; 
			}
			set
			{
				m_Filter = value;
				// The search starts before the change notification. Because FilterContacts is
				// async void, the setter returns as soon as the search begins waiting, not when
				// results arrive.
				FilterContacts(m_Filter);
				RaisePropertyChanged(() => Filter);
			}
		}

		#region Commands

		public ICommand SendMessageCommand
		{
			get
			{
				// Created once and reused, so every binding gets the same command instance.
				m_SendMessageCommand = m_SendMessageCommand ?? new MvxCommand(SendMessage);
				return m_SendMessageCommand;
			}
		}

		#endregion

		/// <summary>
		/// RemoveRecipient replaces this list rather than editing it, so the notifying setter
		/// fires. Prepare adds in place instead and raises the notification itself.
		/// </summary>
		private List<RecipientContainer> m_RecipientList = new List<RecipientContainer>();

		public MessageWriteViewModel(IMessageDataService MessageService, IGlobalWorkflowService WorkflowService, ISearchDataService SearchService)
		{
			m_MessageService = MessageService;
			m_WorkflowService = WorkflowService;
			m_SearchService = SearchService;
		}

		#region Properties

		public List<Domains.Search> Contacts { get; set; }

		public ReplyType Reply_Type
		{
			get
			{
				return m_Reply_Type;
			}
			set
			{
				m_Reply_Type = value;
				RaisePropertyChanged(() => Reply_Type);
			}
		}

		public string MessageTitle
        {
            get
            {
                return m_MessageTitle;
            }
            set
            {
                m_MessageTitle = value;
				RaisePropertyChanged(() => MessageTitle);
            }
        }

        public string MessageText
        {
            get
            {
                return m_MessageText;
            }
            set
            {
                m_MessageText = value;
				RaisePropertyChanged(() => MessageText);
            }
        }

		public int MessageLength
		{
			get
			{
				return m_MessageLength;
			}
			set
			{
				m_MessageLength = value;
				RaisePropertyChanged(() => MessageLength);
			}
		}

		public List<RecipientContainer> RecipientList
		{
			get
			{
				return m_RecipientList;
			}
			set
			{
				m_RecipientList = value;
				RaisePropertyChanged(() => RecipientList);
			}
		}

		#endregion

		#region Methods

		public async void FilterContacts(string query = null)
		{
			// Only the segment after the last comma is searched. "Anna, Bo" queries " Bo" with its
			// leading space. "Anna," leaves an empty segment, which is skipped, and a null query
			// becomes empty and is skipped too.
			string[] queryParts = (query ?? string.Empty).Split(',');
			query = queryParts[queryParts.Length - 1];

			lock (m_LockObject)
			{
				if (m_IsQuerying || string.IsNullOrEmpty(query))
				{
					return;
				}

				// The flag is set inside the lock, so two concurrent calls cannot both pass the
				// check. It is cleared only after the results are stored.
				m_IsQuerying = true;
			}

			EntityMeta<Meta, Domains.Search> result = await m_SearchService.SearchMember(query, SEARCH_LIMIT, SEARCH_OFFSET);
			Contacts = result.Items;
			RaisePropertyChanged(() => Contacts);

			m_IsQuerying = false;
		}

		public void RemoveRecipient(RecipientContainer recipient)
		{
			if(Reply_Type == ReplyType.AcceptContactRequest || Reply_Type == ReplyType.DenyContactRequest)
			{
				return;
			}

			// Copies, removes, then copies again, so RecipientList always receives a new list
			// instance through its notifying setter. Remove does nothing if the container is not
			// in the list.
			List<RecipientContainer> newCopy = new List<RecipientContainer>(RecipientList);
			newCopy.Remove(recipient);
			RecipientList = new List<RecipientContainer>(newCopy);
		}

		public async void SendMessage()
		{
			// Recipient IDs are read from each container's wrapped Contact.
			List<int> recipientIdList = RecipientList.Select(x => x.BaseEntity.ID).ToList();

			// Sending needs a non-empty text, a non-empty title and at least one recipient.
			// Otherwise an InputFieldsEmptyException is reported and nothing is sent.
			if (!string.IsNullOrEmpty(MessageText) && !string.IsNullOrEmpty(MessageTitle) && recipientIdList != null && recipientIdList.Count > 0)
			{
				try
				{
					// The body passes through StringHelper.NlToBr before it is sent; the title is
					// sent as typed.
					ChangeResult result = await m_MessageService.CreateMessage(recipientIdList, MessageTitle, StringHelper.NlToBr(MessageText));

					// An error result is reported, but NavigateBack still runs, so the screen
					// closes either way. A thrown exception skips navigation and leaves the screen
					// open.
					if (result.IsError)
					{
						OnError(new Exception(result.ErrorMessage));
					}

					NavigateBack();
				}
				catch (Exception e)
				{
					OnError(e);
				}
			}
			else
			{
				OnError(new InputFieldsEmptyException(TextSource.GetText("error_fill_input_fields")));
			}
		}

		public Contact AddToken
		{
			get
			{
				return m_AddToken;
			}
			set
			{
				m_AddToken = value;
				RaisePropertyChanged(() => AddToken);
			}
		}

		public void Prepare(InitParameter parameter)
		{
            // A recipient is prefilled only when the ID is non-zero and the name is non-empty. For
            // example, an ID of 0 goes to the else branch and only sets the "new" title.
            if (parameter.Member_ID != 0 && !string.IsNullOrEmpty(parameter.Member_Name))
            {
                var member = new Contact
                {
                    ID = parameter.Member_ID,
                    Name = parameter.Member_Name
                };

				// Adds to the existing list in place, which bypasses the setter, so the
				// notification is raised explicitly below.
				RecipientList.Add(new RecipientContainer(this, member));
				AddToken = member;

				RaisePropertyChanged(() => RecipientList);

				// The quoted header uses labels from the MessageReadViewModel and
				// MessageWriteViewModel text sources. The original body is converted from HTML to
				// text, and blank lines follow for the user's reply. The reply title is set only
				// when a body was given.
				if(!string.IsNullOrEmpty(parameter.Message))
				{
					ILangService locService = Mvx.IoCProvider.Resolve<ILangService>();
					StringBuilder stBuilder = new StringBuilder();
					stBuilder.Append("---- ").Append(locService.GetText("lbl_from", "MessageReadViewModel", "Quatetro")).Append(parameter.Member_Name).AppendLine(" ----");
					stBuilder.Append("---- ").Append(parameter.CreationDate).AppendLine(" ----");
					stBuilder.Append("---- ").Append(locService.GetText("lbl_subject", "MessageReadViewModel", "Quatetro")).Append(parameter.Subject).AppendLine(" ----");
					stBuilder.Append("---------------- ").Append(locService.GetText("lbl_text", "MessageWriteViewModel", "Quatetro")).Append(" ---------------- ").AppendLine();
					stBuilder.AppendLine(StringHelper.ConvertHtmlToText(parameter.Message));
					stBuilder.AppendLine("--------------------------------------------------");
					stBuilder.AppendLine().AppendLine();

					MessageText = stBuilder.ToString(); 
					Title = TextSource.GetText("title_reply");
				}

				if(!string.IsNullOrEmpty(parameter.Subject))
				{
					// The prefix is always added, so replying to "Re: Hi" gives "Re: Re: Hi".
					MessageTitle = "Re: " + parameter.Subject;
				}
			}
			else
			{
				Title = TextSource.GetText("title_new");
			}
		}
		#endregion
	}
}

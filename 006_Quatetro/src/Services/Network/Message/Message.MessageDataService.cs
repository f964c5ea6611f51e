/*
 * Reads and changes messages for the inbox and the outbox, caching them for a day. Both query
 * classes carry a mailbox type. The paginated query builds its URL through
 * MessageDataService.CollectionPath, tags each saved message with its mailbox and reads cached
 * pages filtered by that mailbox. The by-id query tags the message on save and reads it straight
 * from the LiteDB collection. MessageDataService wraps these queries and adds create, read-status
 * update and delete. It changes the local copy only after the server reports no error. Interface
 * paths that take no mailbox use the inbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Echo;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Message
{
	public class QueryCollection_Paginatable_Meta_WithMailboxType : QueryCollection_Meta_Paginable<Domains.Message>
	{
		/// <summary>
		/// Sets both the URL's mailbox segment and the local filter, so one query object always
		/// reads and writes one mailbox.
		/// </summary>
		public Domains.Message.Mailbox_Type Needed_MailboxType { get; set; }

		public QueryCollection_Paginatable_Meta_WithMailboxType(IPaginatable CapabilityType, int limit, int offset, Domains.Message.Mailbox_Type NeededMailboxType)
			: base(CapabilityType, limit, offset)
		{
			Needed_MailboxType = NeededMailboxType;
		}

		public override MvvmCross.Plugin.Network.Rest.MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			// The capability object must be a MessageDataService. Any other type makes the cast
			// null and the call fails.
			string path = (m_CapabilityType as MessageDataService).CollectionPath(Limit, Offset, Needed_MailboxType);
			return RequestBuilder.BuildRestRequest(path, RequestBuilderServiceCore.RequestTypes.Get, null);
		}

		public override void SaveDataInRepository(IRepositoryService<Domains.Message> Repository, List<Domains.Message> data)
		{
			// The server response does not say which mailbox a message came from, so it is tagged
			// here. Find can then filter cached pages by mailbox.
			foreach (var message in data)
				message.MailboxType = Needed_MailboxType;

			base.SaveDataInRepository(Repository, data);
		}

		public override List<Domains.Message> Find(IRepositoryService<Domains.Message> Repository)
		{
			// Paging is done by the repository, so any repository that is not a message repository
			// throws here.
			if (!(Repository is IMessageRepositoryService))
			{
				throw new Exception("Paginable RepositoryService needed");
			}

			// Passes Limit and Offset through and keeps only messages tagged with this query's
			// mailbox.
			return (Repository as IPaginableRepositoryService<Domains.Message>).Paginate(Limit, Offset, x => x.MailboxType == Needed_MailboxType);
		}
	}

	public class QueryItem_ByID_WithMailboxType : QueryItem_ByID<Domains.Message>
	{
		public Domains.Message.Mailbox_Type Needed_MailboxType
		{
			get;
			set;
		}

		public QueryItem_ByID_WithMailboxType(IRequestable CapabilityType, int NeededID, Domains.Message.Mailbox_Type NeededMailboxType)
			: base(CapabilityType, NeededID)
		{
			this.Needed_MailboxType = NeededMailboxType;
		}

		public override Domains.Message Find(IRepositoryService<Domains.Message> Repository)
		{
			// Looks the message up by id in the LiteDB collection. It does not use the Repository
			// argument or filter by mailbox.
			return DBHelper.Connection.GetCollection<Domains.Message>().FindAll().Where(e => e.ID == ID).FirstOrDefault();
		}

		public override void SaveDataInRepository(IRepositoryService<Domains.Message> Repository, Domains.Message data)
		{
			// Tags the message before the base save so the stored copy carries its mailbox.
			data.MailboxType = Needed_MailboxType;
			base.SaveDataInRepository(Repository, data);
		}
	}

    public class MessageDataService : DataService<Domains.Message>, IMessageDataService
    {
        const string BASE_URL = "messages";

		public ImageDimension.DIM_Types ImageDim { get; set; }

        public MessageDataService(IMvxJsonRestClient restClient, IMessageRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            this.CacheDuration = Echo.Contracts.CacheDuration.ONE_DAY;
			// The default size sent as "dim" in every message URL.
			ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
		}

		public string CollectionPath(int limit, int offset, Domains.Message.Mailbox_Type NeededMailboxType)
		{
			// Any value other than Inbox maps to "outbox". For example, Outbox with limit 10 and
			// offset 20 gives "messages/outbox?limit=10&offset=20&dim=" followed by the dimension
			// name.
			string mailboxType = NeededMailboxType == Domains.Message.Mailbox_Type.Inbox ?  "inbox" : "outbox";
			string dimType = ImageDimension.Get_DimType_Name(ImageDim);

			return $"{BASE_URL}/{mailboxType}?limit={limit}&offset={offset}&dim={dimType}";
		}

		string IPaginatable.CollectionPath(int limit, int offset)
		{
			// Callers that know only IPaginatable always get the inbox.
			return CollectionPath(limit, offset, Domains.Message.Mailbox_Type.Inbox);
		}

		string ICollectable.CollectionPath()
		{
			// The unpaged form is the first ten inbox messages.
			return (this as IPaginatable).CollectionPath(10, 0);
		}

		public async Task<int> GetUnreadCount(Domains.Message.Mailbox_Type MailboxType)
		{
			// Asks for a single-item page only to read its meta block, and passes true for
			// IgnoreCache.
			var requestApi = new QueryCollection_Paginatable_Meta_WithMailboxType(this, 1, 0, MailboxType);
			var meta = await this.GetCollection<Message_Meta>(requestApi, true);

			// Returns 0 when the response, its meta block or the Unread value is missing.
			return meta?.MetaData?.Unread ?? 0;
		}

		public async Task<List<Domains.Message>> GetCollection(Domains.Message.Mailbox_Type MailboxType, int limit, int offset, bool IgnoreCache)
		{
			var data = await this.GetCollection<Echo.Entities.Meta>(new QueryCollection_Paginatable_Meta_WithMailboxType(this, limit, offset, MailboxType), IgnoreCache);
			// Returns null when no data comes back.
			return data?.Items;
		}

		public async Task<List<Domains.Message>> GetCollection(Domains.Message.Mailbox_Type MailboxType, Joker.Job.ProcessingJobPaginated ProcessJob, bool IgnoreCache)
		{
			var data = await this.GetCollection<Echo.Entities.Meta>(new QueryCollection_Paginatable_Meta_WithMailboxType(this, ProcessJob.Limit, ProcessJob.Offset, MailboxType), IgnoreCache);

			// Gives the job the page's items and the server's total, or 0 when the total is
			// missing, so the job can track its position.
			ProcessJob.ItemsAdded(data?.Items);
			ProcessJob.UpdateTotal(data?.MetaData?.Total ?? 0);

			return data?.Items;
		}

        string IRequestable.ResourcePath (int id)
        {
			string dimType = ImageDimension.Get_DimType_Name(ImageDim);
			return $"messages/{id}?dim={dimType}";
		}

        public Task<Domains.Message> Get (int messageID, bool IgnoreCache)
        {
			// Always uses the inbox. The overload below lets the caller pick the mailbox.
			return this.Get(new QueryItem_ByID_WithMailboxType(this, messageID, Domains.Message.Mailbox_Type.Inbox), IgnoreCache, false);
		}


		public Task<Domains.Message> Get(int messageID, bool IgnoreCache, Domains.Message.Mailbox_Type mailboxType)
		{
			return this.Get(new QueryItem_ByID_WithMailboxType(this, messageID, mailboxType), IgnoreCache, false);
		}

		public Task<ChangeResult> Create(object RequestData, Domains.Message EntityData)
		{
			return Change(new CreateMessageItem(this, RequestData, EntityData));
		}

		string ICreatable.CreatePath ()
        {
			string dimType = ImageDimension.Get_DimType_Name(ImageDim);
			return $"messages?dim={dimType}";
        }

		public Task<ChangeResult> CreateMessage (List<int> recipientIDs, string title, string text)
		{
			var messageData = new Message_Create{ Recipient_IDs = recipientIDs, Text = text, Title = title };
			// No local entity is passed. CreateMessageItem turns off repository use, so the new
			// message is not cached.
			return this.Create(messageData, null);
		}


		public Task<Echo.Services.Network.ChangeData.ChangeResult> Update (object RequestData, Domains.Message EntityData)
		{
			return this.Change(new UpdateItem<Domains.Message>(this, RequestData, EntityData));
		}


		string IUpdateable.UpdatePath (int id)
		{
			return $"{BASE_URL}/{id}";
		}


		public async Task<ChangeResult> UpdateReadStatus (Domains.Message message, bool isRead)
		{
			// Only after the server accepts the change are IsRead and the stored copy updated. On
			// error the local message stays as it was.
			var update = await Update(new Message_Update_Read() { Message_Read = isRead }, message);

			if (!update.IsError)
			{
				message.IsRead = isRead;
				m_Repository.Update(message);
			}

			return update;
		}


		public async Task<ChangeResult> Delete(object RequestData, Domains.Message EntityData)
		{
			// Sends null as request data whatever RequestData holds. The local copy is deleted
			// only when the server reports no error.
			var delete = await Change(new DeleteItem<Domains.Message>(this, null, EntityData));

			if (!delete.IsError)
			{
				m_Repository.Delete(EntityData);
			}

			return delete;
		}


		string IDeletable.DeletePath (int id)
		{
			return $"{BASE_URL}/{id}";
		}


		public Task<ChangeResult> DeleteMessage (Domains.Message message)
		{
			// The message is the only input; no request body is sent.
			return this.Delete(null, message);
		}


		/// <summary>
		/// Create request for a new message that has no local counterpart.
		/// </summary>
		public class CreateMessageItem : CreateItem<Domains.Message>
		{
			public CreateMessageItem(ICapabilityType CapabilityType, object RequestData, Domains.Message EntityData)
				: base(CapabilityType, RequestData, EntityData)
			{
				// There is no local message to give the new id to or to store.
				UseRepository = false;
			}

			public override void SaveDataInRepository(IRepositoryService<Domains.Message> Repository)
			{
				// Nothing to do 
			}
		}
    }
}

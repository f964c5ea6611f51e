using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Joker.Job;

namespace Quatetro.Services.Network.Message
{
    /// <summary>
    /// Inbox and outbox messages: paging, reading, writing, read status and deleting.
    /// </summary>
    public interface IMessageDataService : IDataService<Domains.Message>, IPaginatable, IRequestable, ICreatable, IUpdateable, IDeletable
    {
        /// <summary>
        /// Loads limit messages of the mailbox starting at offset.
        /// </summary>
        Task<List<Domains.Message>> GetCollection(Domains.Message.Mailbox_Type MailboxType, int limit, int offset, bool IgnoreCache);

        /// <summary>
        /// Loads the page of the mailbox the job points at and reports the items and the total to the job.
        /// </summary>
        Task<List<Domains.Message>> GetCollection(Domains.Message.Mailbox_Type MailboxType, ProcessingJobPaginated ProcessJob, bool IgnoreCache);

        /// <summary>
        /// Loads the message with the given id from the given mailbox.
        /// </summary>
        Task<Domains.Message> Get(int messageID, bool IgnoreCache, Domains.Message.Mailbox_Type mailboxType);

        /// <summary>
        /// Sends a new message to the given members.
        /// </summary>
        Task<ChangeResult> CreateMessage(List<int> recipientIDs, string title, string text);

        /// <summary>
        /// Marks the message as read or unread.
        /// </summary>
        Task<ChangeResult> UpdateReadStatus(Domains.Message message, bool isRead);

        /// <summary>
        /// Deletes the message on the server and in the local store.
        /// </summary>
        Task<ChangeResult> DeleteMessage(Domains.Message message);
    }
}

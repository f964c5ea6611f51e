/*
 * Local message storage whose pages list the newest messages first by CreatedAt.
 */
using System.Collections.Generic;
using System.Linq;
using Echo;
using Echo.Services;
using Echo.Services.Repository;
using Echo.Utils;
using Quatetro.Domains;

namespace Quatetro.Services.Repository
{
    public class MessageRepositoryService : PaginableRepositoryService<Message>, IMessageRepositoryService
    {
        public MessageRepositoryService(IStorageService storage) : base(storage)
        {
        }

        public override List<Message> Paginate(int limit, int offset, System.Func<Message, bool> filter = null)
        {
            // ID descending breaks ties between messages with the same CreatedAt, so their order
            // stays the same across page requests. A filter is applied before Skip and Take, so
            // the offset counts only matching messages; for example, offset 0 and limit 20 return
            // the 20 newest matches.
            if (filter == null)
                return _collection
                   .FindAll()
                   .OrderByDescending(x => x.CreatedAt)
                   .ThenByDescending(x => x.ID)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
            else
                return _collection
                   .FindAll()
                   .Where(filter)
                   .OrderByDescending(x => x.CreatedAt)
                   .ThenByDescending(x => x.ID)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
        }
    }
}

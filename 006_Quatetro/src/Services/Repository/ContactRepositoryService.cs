/*
 * Local contact storage whose pages are ordered by Name descending, with any filter applied before
 * Skip and Take.
 */
using System.Collections.Generic;
using System.Linq;
using Echo;
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;
using static Echo.DBHelper;

namespace Quatetro.Services.Repository
{
    public class ContactRepositoryService : PaginableRepositoryService<Contact>, IContactRepositoryService
    {
        public ContactRepositoryService(IStorageService storage) : base(storage)
        {
        }

        public override List<Contact> Paginate(int limit, int offset, System.Func<Contact, bool> filter = null)
        {
            // Example: limit 10 and offset 20 return the 21st to 30th contacts by name from Z to
            // A; all contacts are loaded before LINQ orders them in memory.
            if (filter == null)
                return Connection.GetCollection<Contact>()
                   .FindAll()
                   .OrderByDescending(x => x.Name)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
            else
                return Connection.GetCollection<Contact>()
                   .FindAll()
                   .Where(filter)
                   .OrderByDescending(x => x.Name)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
        }
    }
}

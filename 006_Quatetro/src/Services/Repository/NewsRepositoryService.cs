/*
 * Local news storage that loads each news item together with its referenced creator, referrers and
 * media, and lists the newest items first by Create_Date. It also flags a news media item as
 * watched or not by updating that item in its own collection.
 */
using Echo;
using Echo.Services;
using Echo.Services.Repository;
using LiteDB;
using Quatetro.Domains;
using System.Collections.Generic;
using System.Linq;
using static Echo.DBHelper;

namespace Quatetro.Services.Repository
{
    public class NewsRepositoryService : PaginableRepositoryService<News>, INewsRepositoryService
    {
        public NewsRepositoryService(IStorageService storage) : base(storage)
        {
        }

        public override List<News> Paginate(int limit, int offset, System.Func<News, bool> filter = null)
        {
            // Filtering happens before Skip and Take, so offset counts only matching news.
            if (filter == null)
                return WithChildren
                   .FindAll()
                   .OrderByDescending(x => x.Create_Date)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
            else
                return WithChildren
                   .FindAll()
                   .Where(filter)
                   .OrderByDescending(x => x.Create_Date)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
        }

        /// <summary>
        /// Uses the same includes as Paginate, so a single item comes with the same references as a
        /// listed one.
        /// </summary>
        public override News Find(int id)
        {
            return WithChildren.FindById(id);
        }

        /// <summary>
        /// The news collection loading the referenced creator, referrers and media along with each item.
        /// </summary>
        private ILiteCollection<News> WithChildren => _collection
            .Include(x => x.News_Creator).Include(x => x.News_Referrer).Include(x => x.News_Media);

        public void MarkMedia_Played(NewsMedia entity)
        {
            // The entity is changed in memory and then written to the NewsMedia collection, so the
            // caller's object and the stored one agree.
            entity.IsWatched = true;
            Connection.GetCollection<NewsMedia>().Update(entity);
        }

        public void MarkMedia_NotPlayed(NewsMedia entity)
        {
            entity.IsWatched = false;
            Connection.GetCollection<NewsMedia>().Update(entity);
        }
    }
}

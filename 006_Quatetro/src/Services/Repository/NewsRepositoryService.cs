using Echo;
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;
using System.Collections.Generic;
using System.Linq;
using static Echo.DBHelper;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local news store, paged newest first, plus the watched state of news media.
    /// </summary>
    public class NewsRepositoryService : PaginableRepositoryService<News>, INewsRepositoryService
    {
        public NewsRepositoryService(IStorageService storage) : base(storage)
        {
        }

        public override List<News> Paginate(int limit, int offset, System.Func<News, bool> filter = null)
        {
            // The includes load the referenced creator, referrers and media along with each item. Filtering happens before
            // Skip and Take, so offset counts only matching news.
            if (filter == null)
                return _collection
                   .Include(x => x.News_Creator).Include(x => x.News_Referrer).Include(x => x.News_Media)
                   .FindAll()
                   .OrderByDescending(x => x.Create_Date)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
            else
                return _collection
                   .Include(x => x.News_Creator).Include(x => x.News_Referrer).Include(x => x.News_Media)
                   .FindAll()
                   .Where(filter)
                   .OrderByDescending(x => x.Create_Date)
                   .Skip(offset)
                   .Take(limit)
                   .ToList();
        }

        public override News Find(int id)
        {
            return _collection
               .Include(x => x.News_Creator).Include(x => x.News_Referrer).Include(x => x.News_Media)
               .FindById(id);
        }

        /// <summary>
        /// Sets the flag on the passed instance and writes it back to the NewsMedia collection. The
        /// entity must already exist there for Update to change anything.
        /// </summary>
        public void MarkMedia_Played(NewsMedia entity)
        {
            entity.IsWatched = true;
            Connection.GetCollection<NewsMedia>().Update(entity);
        }

        /// <summary>
        /// Mirror of MarkMedia_Played, clearing the watched flag.
        /// </summary>
        public void MarkMedia_NotPlayed(NewsMedia entity)
        {
            entity.IsWatched = false;
            Connection.GetCollection<NewsMedia>().Update(entity);
        }
    }
}

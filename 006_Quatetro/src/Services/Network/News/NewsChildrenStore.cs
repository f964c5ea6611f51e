using System;
using System.Collections.Generic;
using Echo;
using Echo.Entities;
using Echo.Services.Repository;
using LiteDB;
using Quatetro.Domains;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// Stores news with their creator, referrers and media. The news document keeps them as
    /// references, so they are written to their own collections first. A news item fetched again
    /// reuses the local ids of its earlier children (by position), so none are left behind, and
    /// keeps the watched state of media whose source has not changed.
    /// </summary>
    public static class NewsChildrenStore
    {
        public static void Save(IRepositoryService<Domains.News> Repository, Domains.News news)
        {
            if (news == null)
                return;

            var db = DBHelper.Connection;
            var stored = db.GetCollection<Domains.News>()
                .Include(n => n.News_Creator)
                .Include(n => n.News_Referrer)
                .Include(n => n.News_Media)
                .FindById(news.ID);

            var creators = db.GetCollection<NewsCreator>();
            if (news.News_Creator != null)
            {
                news.News_Creator.ID = stored?.News_Creator?.ID ?? 0;
                Write(creators, news.News_Creator);
            }
            else if (stored?.News_Creator != null && stored.News_Creator.ID != 0)
            {
                creators.Delete(stored.News_Creator.ID);
            }

            SaveList(db.GetCollection<NewsReferrer>(), news.News_Referrer, stored?.News_Referrer, (fresh, old) =>
            {
                fresh.News_ID = news.ID;
            });

            SaveList(db.GetCollection<NewsMedia>(), news.News_Media, stored?.News_Media, (fresh, old) =>
            {
                fresh.News_ID = news.ID;
                if (old != null && old.Source == fresh.Source)
                    fresh.IsWatched = old.IsWatched;
            });

            Repository.InsertOrReplace(news);
        }

        private static void SaveList<T>(ILiteCollection<T> Collection, List<T> Fresh, List<T> Old, Action<T, T> Merge)
            where T : EntityBase
        {
            int freshCount = Fresh?.Count ?? 0;
            int oldCount = Old?.Count ?? 0;

            for (int i = 0; i < freshCount; i++)
            {
                var item = Fresh[i];
                if (item == null)
                    continue;

                var old = i < oldCount ? Old[i] : null;
                item.ID = old?.ID ?? 0;
                Merge(item, old);
                Write(Collection, item);
            }

            // Children the news no longer has.
            for (int i = freshCount; i < oldCount; i++)
            {
                if (Old[i] != null && Old[i].ID != 0)
                    Collection.Delete(Old[i].ID);
            }
        }

        /// <summary>
        /// A new child (id 0) gets its local id from the collection.
        /// </summary>
        private static void Write<T>(ILiteCollection<T> Collection, T item) where T : EntityBase
        {
            if (item.ID == 0)
                Collection.Insert(item);
            else
                Collection.Upsert(item);
        }
    }
}

/*
 * Queries one page of videos for a referrer, given as an animal ID with a ref type, from the
 * network or the video repository. Saved items are stamped with that ref type and ID, so later
 * local lookups with the same pair find them.
 */
using Echo.Contracts;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Domains;
using Quatetro.Services.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using static Quatetro.Domains.Video;

namespace Quatetro.Services.Network.Video
{
    public class QueryCollection_Video_Paginable : QueryCollection_Meta_Paginable<Domains.Video>
    {
        private RefTypes m_Ref_Type;
        private int m_Animal_ID;

        public QueryCollection_Video_Paginable(IPaginatable_Meta CapabilityType, RefTypes refType, int Animal_ID, int limit, int offset)
            : base(CapabilityType, limit, offset)
        {
            m_Ref_Type = refType;
            m_Animal_ID = Animal_ID;
        }

        public override List<Domains.Video> Find(IRepositoryService<Domains.Video> Repository)
        {
            if (!(Repository is IVideoRepositoryService))
                throw new Exception("Video RepositoryService needed");

            // Paginate picks the page first and only then are the videos ordered by Position, so
            // the ordering applies within the page.
            return (Repository as VideoRepositoryService)
                .Paginate(Limit, Offset, video =>
                    {
                        return video.RefType == m_Ref_Type && video.Referrer_ID == m_Animal_ID;
                    })
                .OrderBy(video => video.Position)
                .ToList();
        }

        public override void SaveDataInRepository(IRepositoryService<Domains.Video> Repository, List<Domains.Video> data)
        {
            if(data != null)
                foreach (Domains.Video item in data)
                {
                    // Overwrites any values the items already had; null data skips the loop and is
                    // still passed to the base save.
                    item.RefType = m_Ref_Type;
                    item.Referrer_ID = m_Animal_ID;
                }
            base.SaveDataInRepository(Repository, data);
        }
    }
}

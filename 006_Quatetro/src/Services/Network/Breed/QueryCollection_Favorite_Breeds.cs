using System.Collections.Generic;
using System.Linq;
using Echo.Contracts;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;

namespace Quatetro.Services.Network.Breed
{
    /// <summary>
    /// One page of favourite breeds, kept in the breed repository. A breed stored whole earlier
    /// (after FavoriteBreedsViewModel fetched it and its parents) is kept instead of the incomplete
    /// list entry unless the cache is bypassed, so later loads can use the stored copy. The page
    /// read back is the fetched page in server order; without an answer it is the stored
    /// favourites.
    /// </summary>
    public class QueryCollection_Favorite_Breeds : QueryCollection_Meta_Paginable<Domains.Breed>
    {
        readonly bool m_KeepCompleteCopies;
        List<int> m_Fetched_IDs;

        public QueryCollection_Favorite_Breeds(IPaginatable CapabilityType, int limit, int offset, bool KeepCompleteCopies)
            : base(CapabilityType, limit, offset)
        {
            m_KeepCompleteCopies = KeepCompleteCopies;
        }

        public override List<Domains.Breed> Find(IRepositoryService<Domains.Breed> Repository)
        {
            if (m_Fetched_IDs != null)
            {
                return m_Fetched_IDs
                    .Select(id => Repository.Find(id))
                    .Where(breed => breed != null)
                    .ToList();
            }

            var paginable = Repository as IPaginableRepositoryService<Domains.Breed>;
            if (paginable == null)
                return Repository.FindAll(breed => breed.IsFavorite).Skip(Offset).Take(Limit).ToList();

            return paginable.Paginate(Limit, Offset, breed => breed.IsFavorite);
        }

        public override void SaveDataInRepository(IRepositoryService<Domains.Breed> Repository, List<Domains.Breed> data)
        {
            m_Fetched_IDs = new List<int>();
            if (data == null)
                return;

            foreach (var breed in data)
            {
                m_Fetched_IDs.Add(breed.ID);

                var stored = Repository.Find(breed.ID);
                if (m_KeepCompleteCopies && stored != null && !stored.IsIncomplete)
                {
                    if (!stored.IsFavorite)
                    {
                        stored.IsFavorite = true;
                        Repository.Update(stored);
                    }
                }
                else
                {
                    breed.IsFavorite = true;
                    Repository.InsertOrReplace(breed);
                }
            }
        }
    }
}

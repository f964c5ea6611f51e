/*
 * Loads the news feed page by page at the chosen image size and stores each page through the query
 * type defined here. NewsDataService builds the request paths, and GetCollection wraps the job's
 * Limit and Offset in a QueryCollection_News_Paginatable. The base service then calls
 * SaveDataInRepository on that query, and the result goes back to the job.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Joker.Job;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// One page of the feed. Each news item is stored with its children (NewsChildrenStore); the
    /// page read back is the repository's page (newest first), which also holds the local special
    /// notices.
    /// </summary>
    public class QueryCollection_News_Paginatable : QueryCollection_Meta_Paginable<Domains.News>
    {
        public QueryCollection_News_Paginatable(IPaginatable CapabilityType, int limit, int offset)
            : base(CapabilityType, limit, offset)
        {
        }

        /// <summary>
        /// Each item goes through NewsChildrenStore, so its creator, referrers and media reach
        /// their own collections before the news document refers to them. A null page stores
        /// nothing.
        /// </summary>
        public override void SaveDataInRepository(IRepositoryService<Domains.News> Repository, List<Domains.News> data)
        {
            if (data == null)
                return;

            foreach (var news in data)
            {
                NewsChildrenStore.Save(Repository, news);
            }
        }
    }

    public class NewsDataService : DataService<Domains.News>, INewsDataService
    {
        const string BASE_URL = "news";

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public NewsDataService(IMvxJsonRestClient restClient, INewsRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.QUARTER_HOUR;
            ImageDim = ImageDimension.DIM_Types.DIM_640_480;
        }

        /// <summary>
        /// This is the unpaged feed path, at the same image size as the paged one.
        /// </summary>
        string ICollectable.CollectionPath()
        {
            return $"{BASE_URL}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        /// <summary>
        /// For example, limit 10 and offset 10 gives "news?limit=10&amp;offset=10&amp;dim=640x480".
        /// </summary>
        string IPaginatable.CollectionPath(int limit, int offset)
        {
            return $"{BASE_URL}?limit={limit}&offset={offset}&dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public async Task<List<Domains.News>> GetCollection(ProcessingJobPaginated ProcessJob, bool IgnoreCache)
        {
            var wrapper = await GetCollection<Meta>(
                new QueryCollection_News_Paginatable(this, ProcessJob.Limit, ProcessJob.Offset),
                IgnoreCache);

            // If the call yields no wrapper, the job gets a null item list and a total of 0.
            ProcessJob.ItemsAdded(wrapper?.Items);
            ProcessJob.UpdateTotal(wrapper?.MetaData?.Total ?? 0);

            // Callers get an empty list rather than null.
            return wrapper?.Items ?? new List<Domains.News>();
        }
    }
}

using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// Fetches one news item at the media size asked for. The answer is not stored, so the feed's
    /// stored copy keeps its own media sizes and watched states.
    /// </summary>
    public class BreakingNewsDataService : DataService<Domains.News>, IBreakingNewsDataService
    {
        const string BASE_URL = "news";

        public ImageDimension.DIM_Types MediaDim { get; set; }

        public BreakingNewsDataService(IMvxJsonRestClient restClient, INewsRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.QUARTER_HOUR;
            MediaDim = ImageDimension.DIM_Types.DIM_640_480;
        }

        /// <summary>
        /// For example, news 15 for the gallery gives "news/15?dim=680x500".
        /// </summary>
        public string ResourcePath(int id)
        {
            return $"{BASE_URL}/{id}?dim={ImageDimension.Get_DimType_Name(MediaDim)}";
        }

        public Task<Domains.News> Get(int id, bool IgnoreCache)
        {
            return this.Get(new QueryItem_ByID<Domains.News>(this, id) { UseRepository = false }, IgnoreCache);
        }
    }
}

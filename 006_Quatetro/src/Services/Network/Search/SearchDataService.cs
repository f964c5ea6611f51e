using System;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Search
{
    /// <summary>
    /// Search by name over members and animals: mixed, members only or animals only. Results are
    /// paged with meta and are not stored. Each search builds its path from its own request, so
    /// overlapping searches (e.g. the search page and a recipient look-up) do not mix.
    /// </summary>
    public class SearchDataService : DataService<Domains.Search>, ISearchDataService, IPaginatable
    {
        const string BASE_URL = "search";

        public enum SearchScope { Mixed, Members, Animals }

        /// <summary>
        /// The capability of one search: the query text and scope, turned into the request path.
        /// </summary>
        public class SearchRequest : IPaginatable
        {
            readonly SearchDataService m_Service;

            public SearchScope Scope { get; }
            public string Query { get; }

            public SearchRequest(SearchDataService Service, SearchScope Scope, string Query)
            {
                m_Service = Service;
                this.Scope = Scope;
                this.Query = Query ?? string.Empty;
            }

            public bool CanRequest
            {
                get => m_Service.CanRequest;
                set => m_Service.CanRequest = value;
            }

            public string CollectionPath()
            {
                return CollectionPath(10, 0);
            }

            /// <summary>
            /// For example, members matching "anna", limit 10, offset 0 gives
            /// "search/members?query=anna&amp;limit=10&amp;offset=0&amp;dim=205x205_min".
            /// </summary>
            public string CollectionPath(int limit, int offset)
            {
                string path;
                switch (Scope)
                {
                    case SearchScope.Members:
                        path = BASE_URL + "/members";
                        break;
                    case SearchScope.Animals:
                        path = BASE_URL + "/animals";
                        break;
                    default:
                        path = BASE_URL;
                        break;
                }

                return $"{path}?query={Uri.EscapeDataString(Query)}&limit={limit}&offset={offset}&dim={ImageDimension.Get_DimType_Name(m_Service.ImageDim)}";
            }
        }

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public SearchDataService(IMvxJsonRestClient restClient, ISearchRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.NO_CACHE;
            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }

        string ICollectable.CollectionPath()
        {
            return new SearchRequest(this, SearchScope.Mixed, string.Empty).CollectionPath();
        }

        string IPaginatable.CollectionPath(int limit, int offset)
        {
            return new SearchRequest(this, SearchScope.Mixed, string.Empty).CollectionPath(limit, offset);
        }

        public Task<EntityMeta<Meta, Domains.Search>> SearchMixed(string query, int limit)
        {
            return Search(SearchScope.Mixed, query, limit, 0);
        }

        public Task<EntityMeta<Meta, Domains.Search>> SearchMember(string query, int limit, int offset)
        {
            return Search(SearchScope.Members, query, limit, offset);
        }

        public Task<EntityMeta<Meta, Domains.Search>> SearchAnimal(string query, int limit, int offset)
        {
            return Search(SearchScope.Animals, query, limit, offset);
        }

        private Task<EntityMeta<Meta, Domains.Search>> Search(SearchScope scope, string query, int limit, int offset)
        {
            var request = new SearchRequest(this, scope, query);

            // Searches always ask the server; the query class keeps them out of the repository.
            return GetCollection<Meta>(new QueryCollection_Search_Paginatable(request, request.Query, limit, offset), true);
        }
    }
}

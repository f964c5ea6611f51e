/*
 * Paginated search query over the search domain that passes limit and offset to the meta-paginable
 * base, keeps the query text and turns off repository use for the query.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Quatetro.Domains;

namespace Quatetro.Services.Network.Search
{
    public class QueryCollection_Search_Paginatable : QueryCollection_Meta_Paginable<Quatetro.Domains.Search>
    {
        string m_Query;
        public QueryCollection_Search_Paginatable(IPaginatable CapabilityType, string query, int limit, int offset)
            : base(CapabilityType, limit, offset)
        {
            this.UseRepository = false;
            m_Query = query;
        }
    }
}

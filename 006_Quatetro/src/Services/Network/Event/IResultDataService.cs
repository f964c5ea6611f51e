using Echo.Contracts;
using Echo.Entities;
using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Event
{
    /// <summary>
    /// Competition results of an event, paged with their paging information.
    /// </summary>
    public interface IResultDataService : IPagedMeta_DataService<Domains.Result, Meta>, IRequestable
    {
    }
}

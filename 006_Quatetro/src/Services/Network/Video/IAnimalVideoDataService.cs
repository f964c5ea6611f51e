using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Video
{
    /// <summary>
    /// Videos of one animal, paged; the paging information also carries the lock flag.
    /// </summary>
    public interface IAnimalVideoDataService : IPagedMeta_DataService<Domains.Video, AnimalVideo_MetaData>
    {
    }
}

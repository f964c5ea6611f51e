using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Image
{
    /// <summary>
    /// Images of one animal, paged; the paging information also carries the lock flag.
    /// </summary>
    public interface IAnimalImageDataService : IPagedMeta_DataService<Domains.Image, AnimalImage_MetaData>
    {
    }
}

using Echo.Entities;
using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Album
{
    /// <summary>
    /// Albums of one member, in pages.
    /// </summary>
    public interface IUserAlbumDataService : IPagedMeta_DataService<Domains.Album, Meta>
    {
    }
}

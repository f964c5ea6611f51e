using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of albums, with paging.
    /// </summary>
    public interface IAlbumRepositoryService : IPaginableRepositoryService<Album>
    {
    }
}

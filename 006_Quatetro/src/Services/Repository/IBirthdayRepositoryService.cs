using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    /// <summary>
    /// Local store of birthdays, without paging.
    /// </summary>
    public interface IBirthdayRepositoryService : IRepositoryService<Birthday>
    {
    }
}

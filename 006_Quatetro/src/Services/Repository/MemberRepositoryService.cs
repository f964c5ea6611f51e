/*
 * Local storage for members, relying entirely on the paginable base repository over the given
 * storage service.
 */
using Echo;
using Echo.Services;
using Echo.Services.Repository;
using Quatetro.Domains;

namespace Quatetro.Services.Repository
{
    public class MemberRepositoryService : PaginableRepositoryService<Member>, IMemberRepositoryService
    {
        public MemberRepositoryService(IStorageService storage) : base(storage)
        {
        }
    }
}

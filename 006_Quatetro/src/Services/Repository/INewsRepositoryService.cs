/*
 * Paginable news repository that adds operations to mark a news media entry as played or not
 * played.
 */
using Quatetro.Domains;
using Echo.Services.Repository;

namespace Quatetro.Services.Repository
{
    public interface INewsRepositoryService : IPaginableRepositoryService<News>
    {
        void MarkMedia_Played(NewsMedia entity);
        void MarkMedia_NotPlayed(NewsMedia entity);
    }
}

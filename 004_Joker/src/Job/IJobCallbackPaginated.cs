/*
 * Callback a paginated job's PaginateCommand uses to request the next page.
 */
namespace Joker.Job
{
    public interface IJobCallbackPaginated : IJobCallbackRefresh
    {
        void PaginateNext();
    }
}

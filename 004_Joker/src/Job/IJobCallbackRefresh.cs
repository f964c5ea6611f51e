/*
 * Callback through which a job's RefreshCommand asks its creator to reload data.
 */
namespace Joker.Job
{
    public interface IJobCallbackRefresh
    {
        void RefreshData();
    }
}

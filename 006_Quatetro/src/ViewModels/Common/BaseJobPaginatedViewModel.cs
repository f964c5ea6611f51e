using Joker.Job;

namespace Quatetro.ViewModels.Common {

    public abstract class BaseJobPaginatedViewModel : BaseJobViewModel<ProcessingJobPaginated>, IJobCallbackPaginated, IJobCallbackRefresh {

        #region Constructor
        public BaseJobPaginatedViewModel() {
            // This view model is both the paginated and the refresh callback target, so the job
            // reports back here.
            ProcessJob = new ProcessingJobPaginated(this, this);
        }
        #endregion

        #region LoadData Wrappers
        public void RefreshData() {
            LoadData(true);
        }

        public void RefreshData_Queued() {}

        public virtual void PaginateNext() {
            // Passing false keeps the cache, unlike RefreshData, which forces a reload.
            LoadData(false);
        }
        #endregion
    }
}

using Joker.Job;

namespace Quatetro.ViewModels.Common {
    public abstract class BaseJobRefreshViewModel : BaseJobViewModel<ProcessingJobRefresh>, IJobCallbackRefresh {

        #region Constructor
        public BaseJobRefreshViewModel() {
            // This view model is both the owner and the refresh callback target of its job.
            ProcessJob = new ProcessingJobRefresh(this, this);
        }
        #endregion

        #region LoadData Wrappers
        public void RefreshData() {
            LoadData(true);
        }

        public void RefreshData_Queued() {
            // The forced reload is queued on the job instead of run at once. The block awaits the
            // async load with the cache ignored.
            ProcessJob.InvokeLoadingBlock_OnQueue(ProcessingJob.LoadingType.Force, async () => {
                await LoadDataAsync(true);
            }, true);
        }
        #endregion
    }
}

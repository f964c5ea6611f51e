/*
 * A base view model that runs its data loading through a processing job and reloads when a
 * matching refresh request arrives on the messenger. LoadData hands a callback to
 * ProcessJob.InvokeLoadingBlock, and that callback runs LoadDataAsync, which subclasses override.
 * ProcessJob must be assigned before LoadData runs. The non-generic subclass assigns a default
 * ProcessingJob built on the view model itself.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Echo;
using Joker.Job;

namespace Quatetro.ViewModels.Common
{
    public abstract class BaseJobViewModel<ProcessJobType> : BaseViewModel where ProcessJobType : ProcessingJob
    {
        protected IMvxMessenger m_MessengerService;
        /// <summary>
        /// Holding the subscription token keeps the subscription alive, because MvvmCross messenger
        /// subscriptions are weak by default.
        /// </summary>
        protected MvxSubscriptionToken m_MessengerToken;

        #region Bindables & Commands
        public ProcessJobType ProcessJob { get; set; }
        #endregion

        #region Service
        protected IMvxMessenger MessengerService
        {
            get
            {
                m_MessengerService = m_MessengerService ?? Mvx.IoCProvider.Resolve<IMvxMessenger>();
                return m_MessengerService;
            }
        }
        #endregion

        public BaseJobViewModel()
        {
          m_MessengerToken = MessengerService.Subscribe<Utils.RefreshRequest>((request) =>
          {
            // GetType() gives the runtime type, so only view models whose concrete type equals the
            // requested type reload; subclasses of that type do not.
            if (request.ViewModelType == GetType())
              LoadData(true);
          });
        }

        public override void LoadData(bool IgnoreCache)
        {
            ProcessJob.InvokeLoadingBlock(IgnoreCache, () => LoadDataAsync(IgnoreCache));
        }

        /// <summary>
        /// Method for asynchronous data loading in the ViewModel.
        /// </summary>
        /// <param name="IgnoreCache">Indicates always to reload all data without cache</param>
        public virtual async Task LoadDataAsync(bool IgnoreCache) {}
    }

    // For ViewModels which do not have the specific ProcessingJob 
    public abstract class BaseJobViewModel : BaseJobViewModel<ProcessingJob>
    {
      public BaseJobViewModel()
      {
        ProcessJob = new ProcessingJob(this);
      }
    }
}

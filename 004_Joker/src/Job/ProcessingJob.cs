/*
 * Runs asynchronous loads one at a time per job and drives the busy flags views bind to. A load
 * enters through InvokeLoadingBlock_Waitable: OnProcessingStarted claims the job under a lock, the
 * function runs, functions queued meanwhile by InvokeLoadingBlock_OnQueue are drained, and
 * OnProcessingStopped releases the job. Flags clear only after at least 500 ms, and only when no
 * load of this job or its child jobs is still counted. Child jobs notify their parent through a
 * weak reference, so a running child keeps its parent busy.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace Joker.Job
{
    public class ProcessingJob : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Held weakly, so a failure is reported only while the handler object is still alive;
        /// otherwise the exception goes nowhere.
        /// </summary>
        System.WeakReference<IOnErrorHandler> m_OnErrorHandler;

        /// <summary>
        /// The screens name their loads by purpose; each name shows the flag of the kind it is, and
        /// a load that shows no loading view sets none.
        /// </summary>
        public enum LoadingType
        {
            InitialLoad,
            Refresh,
            Paginate,
            DONT_SHOW_LOADING_VIEW,
            Page = Paginate,
            Pagination = Paginate,
            Force = Refresh,
            RefreshingData = Refresh,
            NoBlock = DONT_SHOW_LOADING_VIEW,
            Blocking = InitialLoad,
            DEFAULT = InitialLoad,
            Full = InitialLoad,
            Global = InitialLoad,
            Hold_On_And_Wait = InitialLoad,
            Normal = InitialLoad,
            Processing = InitialLoad,
            Section = InitialLoad,
            SmallBlock = InitialLoad,
        }

        /// <summary>
        /// The base busy state is just the initial-load flag; subclasses add their own flags.
        /// </summary>
        public virtual bool IsBusy
        {
            get
            {
                return m_IsInitialLoad;
            }
        }

        protected bool m_IsInitialLoad;
        public bool IsInitialLoad
        {
            get
            {
                return m_IsInitialLoad;
            }
            private set
            {
                m_IsInitialLoad = value;
                RaisePropertyChanged(() => IsInitialLoad);
                // IsBusy is derived from this flag, so its change is announced too.
                RaisePropertyChanged(() => IsBusy);
            }
        }


        /// <summary>
        /// Guards m_ProcessingData, m_LoadingQueue, the start time and every update of
        /// m_Operations_Counter.
        /// </summary>
        readonly object m_ProcessingLock = new object();

        /// <summary>
        /// True from OnProcessingStarted to OnProcessingStopped; while it is set, new loads are
        /// refused or queued.
        /// </summary>
        bool m_ProcessingData;

        /// <summary>
        /// Functions deferred while a load runs; the running load drains them in order.
        /// </summary>
        List<Func<Task>> m_LoadingQueue = new List<Func<Task>>();
        /// <summary>
        /// Counts this job's running load plus running child loads; the stop path does nothing
        /// until the count is back to zero.
        /// </summary>
        int m_Operations_Counter = 0;

        DateTime m_ProcessingStartTime;


        public ProcessingJob(IOnErrorHandler On_Error_Handler )
        {
            m_OnErrorHandler = new WeakReference<IOnErrorHandler>(On_Error_Handler);
        }

        /// <summary>
        /// True maps to Refresh and false to Paginate. This is async void, so callers cannot await
        /// it or learn that it was refused.
        /// </summary>
        public virtual async void InvokeLoadingBlock(bool IgnoreCache, Func<Task> Function)
        {
            await InvokeLoadingBlock_Waitable((IgnoreCache) ? LoadingType.Refresh : LoadingType.Paginate, Function);
        }

        public virtual async void InvokeLoadingBlock(LoadingType Type, Func<Task> Function)
        {
            await InvokeLoadingBlock_Waitable(Type, Function);
        }

        /// <summary>
        /// Returns false at once, without queuing, when another load already holds the job.
        /// Otherwise it returns true even if the function threw, since errors go to the handler.
        /// </summary>
        public virtual async Task<bool> InvokeLoadingBlock_Waitable(LoadingType Type, Func<Task> Function)
        {
            if (!OnProcessingStarted(Type))
                return false;

            try
            {
                await Function();

                // Ensure to finish all processing on queue
                while (ItemsOnQueue())
                {
                    // Queued items run while the job is still marked busy, so they share this
                    // load's progress flags. An exception stops the drain and leaves the remaining
                    // items queued.
                    Func<Task> ItemToExecute;

                    lock (m_ProcessingLock)
                    {
                        ItemToExecute = m_LoadingQueue.First();
                        m_LoadingQueue.RemoveAt(0);
                    }

                    await ItemToExecute();
                }
            }
            catch (Exception ex)
            {
                IOnErrorHandler Obj;
                if (m_OnErrorHandler.TryGetTarget(out Obj))
                    Obj.OnError(ex);
            }
            finally
            {
                // Runs after success and failure alike, so the job is released either way.
                OnProcessingStopped();
            }

            // Work queued after the drain loop ended still gets a block of its own.
            Func<Task> LateItem = null;
            lock (m_ProcessingLock)
            {
                // Only the first leftover item is restarted, and that new load's drain loop picks
                // up the rest. Nothing is taken if another load has already claimed the job, since
                // that load drains the queue.
                if (!m_ProcessingData && m_LoadingQueue.Count > 0)
                {
                    LateItem = m_LoadingQueue[0];
                    m_LoadingQueue.RemoveAt(0);
                }
            }

            if (LateItem != null)
                InvokeLoadingBlock_OnQueue(Type, LateItem, false);
            return true;
        }

        private bool ItemsOnQueue()
        {
            lock (m_ProcessingLock)
            {
                return m_LoadingQueue != null && m_LoadingQueue.Count() > 0;
            }
        }

        /// <summary>
        /// If the job is busy, the function is appended, or dropped when IgnoreSameOperation is set
        /// and an equal delegate is already queued; otherwise it runs now. If another load claims
        /// the job between the lock and the call, Waitable returns false and the loop comes back to
        /// queue it.
        /// </summary>
        public virtual async void InvokeLoadingBlock_OnQueue(LoadingType Type, Func<Task> Function, bool IgnoreSameOperation)
        {
            bool IsProcessingComplete = false;

            while( !IsProcessingComplete )
            {
                lock (m_ProcessingLock)
                {
                    if (m_ProcessingData)
                    {
                        if( IgnoreSameOperation && m_LoadingQueue.Contains(Function))
                            return;

                        m_LoadingQueue.Add(Function);
                        return;
                    }
                }

                IsProcessingComplete = await InvokeLoadingBlock_Waitable( Type, Function);
            }

        }

        /// <summary>
        /// Public, so callers can claim the job around work of their own, but each true result
        /// needs a matching OnProcessingStopped or the job stays claimed.
        /// </summary>
        public bool OnProcessingStarted(LoadingType Type)
        {
            lock (m_ProcessingLock)
            {
                if (m_ProcessingData)
                    return false;

                m_ProcessingStartTime = System.DateTime.Now;
                m_ProcessingData = true;

                m_Operations_Counter++;
            }

            // The event and the parent notification run outside the lock, on the calling thread.
            if (ProcessingStarted != null)
                ProcessingStarted(this, new EventArgs());

            ProcessingJob ParentJob;
            if (m_ParentJob != null && m_ParentJob.TryGetTarget(out ParentJob) )
                ParentJob.ChildJob_ProcessingStarted();

            // Flag setters raise property changes, so they are marshalled to the main thread.
            InvokeOnMainThread(() =>
            {
                ActivateProgressFlag(Type);
            });

            return true;
        }


        public void OnProcessingStopped()
        {
            TimeSpan ProcessingTime;
            lock (m_ProcessingLock)
            {
                if (!m_ProcessingData)
                    return;

                m_Operations_Counter--;

                m_ProcessingData = false;
                ProcessingTime = System.DateTime.Now - m_ProcessingStartTime;
            }

            // Example: a load that took 120 ms defers the check by 380 ms, so the indicator stays
            // up for 500 ms in total; a load that took 700 ms is checked at once.
            var Duration = new TimeSpan(0, 0, 0, 0, 500);

            // If request took less than 500ms, display progress bar (avoPids freezing)
            if (ProcessingTime < Duration)
                Task.Delay(Duration - ProcessingTime).ContinueWith((continuation) =>
                {
                    // Runs on a task continuation, so ProcessingStopped may be raised off the main
                    // thread. If a new load started during the delay, the counter is above zero
                    // and the stop is skipped.
                    VerifyProcessingStopped();
                });
            else
                VerifyProcessingStopped();
        }

        void VerifyProcessingStopped()
        {
            if (m_Operations_Counter > 0)
                return;

            if (ProcessingStopped != null)
                ProcessingStopped(this, new EventArgs());

            ProcessingJob ParentJob;
            if (m_ParentJob != null && m_ParentJob.TryGetTarget(out ParentJob))
                ParentJob.ChildJob_ProcessingStopped();

            InvokeOnMainThread(() =>
            {
                DisableProgressFlag();
            });
        }

        /// <summary>
        /// Only InitialLoad and its aliases set a flag here. DONT_SHOW_LOADING_VIEW matches no flag
        /// in this class or its subclasses, so such a load runs without a busy flag.
        /// </summary>
        protected virtual void ActivateProgressFlag(LoadingType Loading_Type)
        {
            if (Loading_Type == LoadingType.InitialLoad)
                IsInitialLoad = true;
        }

        /// <summary>
        /// Clears the flag unconditionally; subclasses clear their own flags after calling this.
        /// </summary>
        protected virtual void DisableProgressFlag()
        {
            IsInitialLoad = false;
        }

        public event EventHandler ProcessingStarted;
        public event EventHandler ProcessingStopped;


        //
        // Deal with parent
        //
        System.WeakReference<ProcessingJob> m_ParentJob;

        /// <summary>
        /// Only stores the link; counting starts with the child's next OnProcessingStarted.
        /// </summary>
        public void RegisterParentJob(ProcessingJob ParentJob)
        {
            m_ParentJob = new System.WeakReference<ProcessingJob>(ParentJob);
        }

        /// <summary>
        /// Keeps the parent busy while a child load runs.
        /// </summary>
        protected void ChildJob_ProcessingStarted()
        {
            lock (m_ProcessingLock)
            {
                m_Operations_Counter++;
            }
        }

        /// <summary>
        /// Clears the parent's flags only once its own load and all its children are done.
        /// </summary>
        protected void ChildJob_ProcessingStopped()
        {
            lock (m_ProcessingLock)
            {
                m_Operations_Counter--;
            }

            VerifyProcessingStopped();
        }
    }
}

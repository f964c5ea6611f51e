/*
 * Extends the job with refresh support. Refresh loads raise IsRefreshing on top of the base
 * initial-load flag. ItemsAdded turns HasItems on once a non-empty batch arrives. RefreshCommand
 * asks the weakly held creator to reload.
 */
using System;
using System.Collections;
using System.Linq;
using MvvmCross.Binding;
using MvvmCross.Binding.Extensions;
using MvvmCross.ViewModels;
using System.Windows.Input;
using MvvmCross.Commands;

namespace Joker.Job
{
    public class ProcessingJobRefresh : ProcessingJob
    {
        public override bool IsBusy
        {
            get
            {
                // IsBusy is recomputed from both flags, which is why each flag setter announces
                // it.
                return m_IsRefreshing || m_IsInitialLoad;
            }
        }

        protected bool m_IsRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return m_IsRefreshing;
            }
            private set
            {
                m_IsRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
                RaisePropertyChanged(() => IsBusy);
            }
        }
        
        bool m_HasItems;
        public bool HasItems
        {
            get
            {
                return m_HasItems;
            }
            set
            {
                // Within this class only ItemsAdded writes it, and only from false to true;
                // turning it off is left to callers of the public setter.
                m_HasItems = value;
                RaisePropertyChanged(() => HasItems);
            }
        }

        // Callback
        System.WeakReference<IJobCallbackRefresh> m_Job_Creator;


        /// <summary>
        /// The creator is held weakly, so the job does not keep it alive.
        /// </summary>
        public ProcessingJobRefresh(IOnErrorHandler On_Error_Handler, IJobCallbackRefresh JobCreator ) : base(On_Error_Handler)
        {
            m_Job_Creator = new System.WeakReference<IJobCallbackRefresh>(JobCreator);
        }


        protected override void ActivateProgressFlag( LoadingType Loading_Type )
        {
            // Refresh also matches its aliases Force and RefreshingData, and
            // InvokeLoadingBlock(true).
            base.ActivateProgressFlag(Loading_Type);

            // Progress Flag
            if( Loading_Type == LoadingType.Refresh )
                IsRefreshing = true;
        }

        protected override void DisableProgressFlag( )
        {
            base.DisableProgressFlag();

            // Progress
            IsRefreshing = false;
        }

        public virtual void ItemsAdded(IEnumerable items)
        {
            // Count() enumerates the sequence; a null or empty batch leaves HasItems as it is.
            if (!HasItems && items != null && items.Count() > 0)
                HasItems = true;
        }

        public virtual void ItemsAdded(int count)
        {
            if (!HasItems && count > 0)
                HasItems = true;
        }

        ICommand m_RefreshCommand;
        public ICommand RefreshCommand
        {
            get
            {
                // Built once; each execution checks that the creator is still alive before calling
                // RefreshData.
                m_RefreshCommand = m_RefreshCommand ?? new MvxCommand(() =>
                {
                    IJobCallbackRefresh Creator;
                    if( m_Job_Creator.TryGetTarget(out Creator))
                        Creator.RefreshData();
                });

                return m_RefreshCommand;
            }
        }
    }
}

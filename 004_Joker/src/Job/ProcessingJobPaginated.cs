/*
 * Adds offset-based paging to the refresh job. Each batch reported through ItemsAdded advances
 * Offset by its count. A batch of zero leaves Offset unchanged, which the Offset setter reads as
 * the end of the data and turns HasMorePages off. PaginateCommand asks the creator for the next
 * page only while HasMorePages holds, Paginate loads raise IsPaginating, and Reset starts a new
 * list from offset zero.
 */
using System;
using System.Collections;
using MvvmCross;
using MvvmCross.Binding;
using MvvmCross.Binding.Extensions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Windows.Input;
using MvvmCross.Logging;

namespace Joker.Job
{
    public class ProcessingJobPaginated : ProcessingJobRefresh
    {
        public override bool IsBusy
        {
            get
            {
                // Busy while any of the three kinds of load shows its flag.
                return m_IsRefreshing || m_IsPaginating || m_IsInitialLoad;
            }
        }

        bool m_IsPaginating;
        public bool IsPaginating
        {
            get
            {
                return m_IsPaginating;
            }
            private set
            {
                m_IsPaginating = value;
                RaisePropertyChanged(() => IsPaginating);
                RaisePropertyChanged(() => IsBusy);
            }
        }

        const int DEFAULT_LIMIT = 10;
        int m_Limit;
        public int Limit
        {
            get
            {
                return m_Limit;
            }
            set
            {
                m_Limit = value;
                RaisePropertyChanged(() => Limit);
            }
        }

        int m_Offset;
        public int Offset
        {
            get
            {
                return m_Offset;
            }

            set
            {
                // Writing the same offset again means the last batch added nothing. Example: with
                // Offset 15, ItemsAdded(0) sets 15 again, so HasMorePages becomes false.
                if (m_Offset == value)
                    HasMorePages = false;
        
                m_Offset = value;
                RaisePropertyChanged(() => Offset);
            }
        }

        int m_Total;
        public int Total
        {
            get
            {
                return m_Total;
            }

            set
            {
                m_Total = value;
                RaisePropertyChanged(() => Total);
            }
        }

        bool m_HasMorePages;
        public bool HasMorePages
        {
            get
            {
                return m_HasMorePages;
            }

            set
            {
                m_HasMorePages = value;
                RaisePropertyChanged(() => HasMorePages);
            }
        }


        // Callback
        System.WeakReference<IJobCallbackPaginated> m_Job_Creator;


        public ProcessingJobPaginated(IOnErrorHandler On_Error_Handler, IJobCallbackPaginated JobCreator ) : base(On_Error_Handler, JobCreator)
        {
            Limit = DEFAULT_LIMIT;
            m_Job_Creator = new System.WeakReference<IJobCallbackPaginated>( JobCreator );
            // Reset runs last so HasMorePages starts out true.
            Reset();
        }



        /// <summary>
        /// Reset all internal counters
        /// </summary>
        public void Reset()
        {
            // Offset goes first: if it is already 0 the setter turns HasMorePages off, and the
            // next line turns it back on.
            Offset = 0;
            HasMorePages = true;
        }

        /// <summary>
        /// Update total items counter
        /// </summary>
        /// <param name="total"></param>
        public void UpdateTotal(int total)
        {
            // Total only grows. Example: with Total 20, UpdateTotal(15) keeps 20.
            if (total > Total)
            {
                Total = total;
            }
        }

        /// <summary>
        /// Items could not be added.  Do not increment Paginate
        /// </summary>
        public void NoNewItemsAdded()
        {
            ItemsAdded(0);
        }

        public override void ItemsAdded(IEnumerable items)
        {
            // The base call sets HasItems; the count then advances Offset, and null is treated as
            // an empty batch, which ends paging.
            base.ItemsAdded(items);

            if( items != null)
                ItemsAdded(items.Count());
            else
                NoNewItemsAdded();
        }

        public override void ItemsAdded(int count)
        {
            base.ItemsAdded(count);
            // Example: Offset 10 plus count 5 gives 15.
            Offset += count;
        }

        protected override void ActivateProgressFlag( LoadingType Loading_Type )
        {
            base.ActivateProgressFlag(Loading_Type);

            // Progress Flag
            if( Loading_Type == LoadingType.Paginate )
                IsPaginating = true;
        }

        protected override void DisableProgressFlag( )
        {
            base.DisableProgressFlag();

            // Progress
            IsPaginating = false;
        }


        ICommand m_PaginateCommand;
        public ICommand PaginateCommand
        {
            get
            {
                // Created once and cached; the creator is held weakly, so nothing happens once it
                // is gone.
                m_PaginateCommand = m_PaginateCommand ?? new MvxCommand(() =>
                {
                    IJobCallbackPaginated Creator;
                    if( HasMorePages && m_Job_Creator.TryGetTarget(out Creator))
                        Creator.PaginateNext();
                });

                return m_PaginateCommand;
            }
        }

    }
}

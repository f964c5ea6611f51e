using MvvmCross.ViewModels;

namespace Quatetro.Utils
{
    /// <summary>
    /// Display state of one section of a detail screen, for the view to bind: whether its content
    /// is loading, whether it has no content, and whether it is expanded. A view model marks a
    /// section loading and empty before a load, sets the outcome after it, and clears the loading
    /// flag in its finally block with the one-argument UpdateStatus, which keeps the outcome.
    /// </summary>
    public class Area_Visibility : MvxNotifyPropertyChanged
    {
        bool m_IsLoading;
        bool m_IsEmpty;
        bool m_IsExpanded;

        public Area_Visibility(bool isExpanded = true)
        {
            m_IsExpanded = isExpanded;
        }

        public bool IsLoading
        {
            get { return m_IsLoading; }
            private set
            {
                m_IsLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        public bool IsEmpty
        {
            get { return m_IsEmpty; }
            private set
            {
                m_IsEmpty = value;
                RaisePropertyChanged(() => IsEmpty);
            }
        }

        /// <summary>
        /// Set by the view when the user opens or closes the section.
        /// </summary>
        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                m_IsExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Sets only the loading flag.
        /// </summary>
        public void UpdateStatus(bool isLoading)
        {
            IsLoading = isLoading;
        }

        public void UpdateStatus(bool isLoading, bool isEmpty)
        {
            IsLoading = isLoading;
            IsEmpty = isEmpty;
        }

        public void CollapseSection()
        {
            IsExpanded = false;
        }
    }
}

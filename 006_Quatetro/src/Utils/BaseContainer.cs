using System;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Quatetro.Utils
{
    /// <summary>
    /// List row around one entity that can reach the view model showing it. The parent is held
    /// weakly, so a row kept by the view does not keep the view model alive.
    /// </summary>
    public abstract class BaseContainer<TParentViewModel, TEntity> : MvxNotifyPropertyChanged
        where TParentViewModel : class
    {
        protected WeakReference<TParentViewModel> m_ParentViewModel;

        private TEntity m_BaseEntity;
        public TEntity BaseEntity
        {
            get { return m_BaseEntity; }
            set
            {
                m_BaseEntity = value;
                RaisePropertyChanged(() => BaseEntity);
            }
        }

        /// <summary>
        /// Null once the parent view model has been collected.
        /// </summary>
        public TParentViewModel ParentViewModel
        {
            get
            {
                TParentViewModel ViewModel;
                if (m_ParentViewModel != null && m_ParentViewModel.TryGetTarget(out ViewModel))
                    return ViewModel;
                return null;
            }
        }

        /// <summary>
        /// Texts of the parent view model's section.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder("Quatetro", typeof(TParentViewModel).Name);

        public IMvxLanguageBinder GlobalTextSource => new MvxLanguageBinder("Quatetro", "global");

        public ICommand ItemSelectedCommand => new MvxCommand(() => ItemSelected(BaseEntity));

        protected BaseContainer(TParentViewModel Parent_ViewModel, TEntity Base_Entity)
        {
            m_ParentViewModel = new WeakReference<TParentViewModel>(Parent_ViewModel);
            m_BaseEntity = Base_Entity;
        }

        protected virtual void ItemSelected(TEntity item)
        {
        }
    }
}

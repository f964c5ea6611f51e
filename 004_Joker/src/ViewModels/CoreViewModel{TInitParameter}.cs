/*
 * Gives the same base behaviour to view-models built on MvvmCross's parameterised MvxViewModel,
 * with the parameter type constrained to IInitParameter. That covers a localised title read at
 * construction, text binders keyed by class name and by "global", errors sent to the registered
 * IErrorApplicationObject, and LoadData(false) started after initialisation.
 */
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using Joker.Job;
using Joker.Utils;

namespace Joker.ViewModels
{
    public abstract class CoreViewModel<TInitParameter> : MvxViewModel<TInitParameter>, IOnErrorHandler
    where TInitParameter : IInitParameter
    {
        private string m_Title;
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public IMvxLanguageBinder TextSource
        {
            get
            {
                // Keyed by the concrete subclass name, the same key the text provider builder
                // registers for that view-model.
                return new MvxLanguageBinder(GeneralNamespace, GetType().Name);
            }

        }

        public IMvxLanguageBinder GlobalTextSource
        {
            get
            {
                return new MvxLanguageBinder(GeneralNamespace, "global");
            }

        }

        protected abstract string GeneralNamespace { get; }

        public CoreViewModel()
        {
            // GeneralNamespace runs here, before any subclass constructor body, so its override
            // must not depend on subclass fields.
            m_Title = TextSource.GetText("title");
        }

        public virtual void OnError(System.Exception exception)
        {
            // Exceptions from processing jobs that use this view-model as their handler end up
            // here.
            HandleError(exception);
        }

        
        protected void HandleError(string ErrorMessage)
        {
            Mvx.IoCProvider.Resolve< IErrorApplicationObject >().ReportError(ErrorMessage);

        }

        protected void HandleError(System.Exception Ex)
        {
            Mvx.IoCProvider.Resolve< IErrorApplicationObject >().ReportException(Ex);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Not awaited, since LoadData returns void.
            LoadData(false);
        }

        public virtual void LoadData(bool IgnoreCache)
        {

        }
    }
}

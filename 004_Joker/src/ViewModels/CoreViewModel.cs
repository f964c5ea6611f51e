/*
 * Base view-model that gives each screen a localised title, per-screen and global text binders,
 * and error reporting. Errors from processing jobs arrive through IOnErrorHandler and go to the
 * IErrorApplicationObject registered at app start. Initialize then starts LoadData without
 * ignoring the cache.
 */
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using Joker.Job;
using Joker.Utils;

namespace Joker.ViewModels
{
    public abstract class CoreViewModel : MvxViewModel, IOnErrorHandler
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
                // A new binder on each access, keyed by the runtime class name, which matches the
                // resource keys built from view-model names.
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
            // Called from the base constructor, so a subclass's GeneralNamespace override runs
            // before the subclass constructor body and must not rely on fields set there.
            m_Title = TextSource.GetText("title");
        }

        public virtual void OnError(System.Exception exception)
        {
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
            // LoadData returns void, so Initialize completes without waiting for the data.
            LoadData(false);
        }

        public virtual void LoadData(bool IgnoreCache)
        {

        }
    }
}

// Stand-in for MvvmCross 6 (not served here): view models and their lifecycle (Prepare, then Initialize).
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void Prepare();
        Task Initialize();
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void Prepare() { }

        public virtual Task Initialize() => Task.CompletedTask;
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}

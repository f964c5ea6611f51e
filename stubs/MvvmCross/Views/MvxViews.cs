// Stand-in for MvvmCross 6 (not served here): the presenter contract and the view dispatcher.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    /// <summary>
    /// Shows a view model that navigation has built, prepared and initialized, and closes it.
    /// Resolved from IoC on each navigation; the host or platform registers it.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(IMvxViewModel viewModel);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public interface IMvxViewDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    /// <summary>There is no UI thread here: a requested action runs at once on the caller's thread.</summary>
    public class MvxViewDispatcher : IMvxViewDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
            => MvxImmediateDispatch.Run(action, maskExceptions);
    }
}

// Stand-in for MvvmCross 6 (not served here): navigation that builds the view model and hands it to the presenter.
using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;
        Task<bool> Navigate(Type viewModelType);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>
    /// Builds the view model with constructor injection, calls Prepare(), Prepare(parameter), awaits
    /// Initialize(), then asks the registered IMvxViewPresenter to show it. Without a presenter the
    /// view model is still built and the result is false.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel));

        public Task<bool> Navigate(Type viewModelType)
        {
            if (!typeof(IMvxViewModel).IsAssignableFrom(viewModelType))
                throw new ArgumentException(viewModelType + " is not a view model", nameof(viewModelType));
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            return Show(viewModel);
        }

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(param);
            return Show(viewModel);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
            => Mvx.IoCProvider.TryResolve<IMvxViewPresenter>(out var presenter) ? presenter.Close(viewModel) : Task.FromResult(false);

        async Task<bool> Show(IMvxViewModel viewModel)
        {
            await viewModel.Initialize();
            return Mvx.IoCProvider.TryResolve<IMvxViewPresenter>(out var presenter) && await presenter.Show(viewModel);
        }
    }
}

// Only imported by the code; a namespace exists in an assembly only through a type in it.
namespace MvvmCross.Navigation.EventArguments
{
    internal static class NamespaceMarker { }
}

// Stand-in for MvvmCross 6 (not served here): loading a view model for a view that was created
// without navigation (built through IoC, then Prepare and Initialize).
using System;
using System.Collections.Generic;

namespace MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterValues, IMvxBundle presentationValues)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxBundle parameterValues);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxBundle parameterValues)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
            viewModel.Prepare();
            viewModel.Initialize().GetAwaiter().GetResult();
            return viewModel;
        }
    }
}

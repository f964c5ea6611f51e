/*
 * Shows a one-button confirm dialog whose title, message and extra text come from an InitParameter
 * passed at navigation. Prepare copies those values into bound properties, and the confirm command
 * only navigates back.
 */
using Quatetro.Services;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Windows.Input;
using Joker.ViewModels;

namespace Quatetro.ViewModels.Dialog
{
    public class ConfirmDialogViewModel : BaseViewModel, IMvxViewModel<ConfirmDialogViewModel.InitParameter>
    {
        public class InitParameter : IInitParameter
        {
            public string Title { get; set; }
            public string Message { get; set; }
            public string AddText { get; set; }
        }

        /// <summary>
        /// Resolved from the IoC container when the instance is created, so ILangService must be
        /// registered before this dialog is built.
        /// </summary>
        private ILangService _langService = Mvx.IoCProvider.Resolve<ILangService>();

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged( () => Title );
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged( () => Message );
            }
        }
        private string _additionalText;
        public string AdditionalText
        {
            get { return _additionalText; }
            set
            {
                _additionalText = value;
                RaisePropertyChanged( () => AdditionalText );
            }
        }

        public string ButtonTitle
        {
            // Looks up dlg_ok with the global and Quatetro arguments on every read.
            get { return _langService.GetText( "dlg_ok", "global", "Quatetro" ); }
        }

        public ICommand ConfirmDialogCommand
        {
            get { return new MvxCommand( () => ProcessConfirm() ); }
        }

        private void ProcessConfirm()
        {
            NavigateBack();
        }

        public void Prepare( InitParameter parameter )
        {
            // A null parameter leaves all three texts unset.
            if (parameter == null) return;
            Title = parameter.Title;
            Message = parameter.Message;
            AdditionalText = parameter.AddText;
        }
    }
}

/*
 * Offers a way past the contact sync permission step. SkipSyncCommand is built once, then reused,
 * and goes straight to MainViewModel. The constructor adds nothing beyond the base setup.
 */
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;
using System.Windows.Input;

namespace Quatetro.ViewModels.ContactWizard
{
    public class ContactWizardPermissionViewModel : BaseViewModel
    {
        private ICommand m_SkipSyncCommand;

        public ICommand SkipSyncCommand
        {
            get
            {
                m_SkipSyncCommand = m_SkipSyncCommand ?? new MvxCommand( SkipContactSync );
                return m_SkipSyncCommand;
            }
        }

        public ContactWizardPermissionViewModel()
        {
        }

        private async void SkipContactSync()
        {
            await NavigationService.Navigate<MainViewModel>();
        }
    }
}

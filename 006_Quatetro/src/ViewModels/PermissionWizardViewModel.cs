/*
 * Handles the end of the permission wizard step: the command is created once and cached, and when
 * run it awaits the address book service's HasPermission call before navigating to
 * WizardViewModel.
 */
using Quatetro.Services;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;
using System.Windows.Input;

namespace Quatetro.ViewModels
{
  public class PermissionWizardViewModel : BaseViewModel
  {
    private IAddressBookService _addressBook;
    private ICommand m_FinishedCommand;
    public PermissionWizardViewModel(IAddressBookService addressBook)
    {
      _addressBook = addressBook;
    }

    public ICommand FinishedCommand
    {
      get
      {
        m_FinishedCommand = m_FinishedCommand ?? new MvxCommand(Finish);
        return m_FinishedCommand;
      }
    }

    private async void Finish()
    {
      await _addressBook.HasPermission();
      await NavigationService.Navigate<WizardViewModel>();
    }
  }
}

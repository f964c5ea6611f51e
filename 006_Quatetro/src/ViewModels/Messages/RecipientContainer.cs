/*
 * Wraps a Contact as one recipient row of MessageWriteViewModel. Tapping the row asks the parent
 * to remove it, which the parent ignores while replying to a contact request.
 */
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Contact;
using Quatetro.Services.Network.Member;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Messages
{
	public class RecipientContainer : BaseContainer<MessageWriteViewModel, Contact>
	{
		public RecipientContainer(MessageWriteViewModel viewModel, Contact entity) : base(viewModel, entity)
		{
		}

		public ICommand ClickItemCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					ParentViewModel.RemoveRecipient(this);
				});
			}
		}
	}
}

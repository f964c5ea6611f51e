/*
 * Wraps an Album for the member screen. Selecting it hands this container, not the bare Album, to
 * the parent's SelectAlbumCommand, and only when CanExecute allows it.
 */
using Quatetro.Domains;
using Quatetro.Utils;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Members;
using MvvmCross;

namespace Quatetro.ViewModels.Members
{
	public class AlbumContainer : BaseContainer<MemberViewModel, Album>
    {
		public AlbumContainer(MemberViewModel viewModel, Album entity) : base (viewModel, entity)
		{
		}

        protected override void ItemSelected(Album item)
        {
			if(ParentViewModel.SelectAlbumCommand.CanExecute(this))
			{
				ParentViewModel.SelectAlbumCommand.Execute(this);
			}
        }
    }
}

/*
 * Wraps an Animal for the member screen. Selecting it hands this container, not the bare Animal,
 * to the parent's SelectAnimalCommand, and only when CanExecute allows it.
 */
using Quatetro.Domains;
using Quatetro.Utils;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Members;
using MvvmCross;

namespace Quatetro.ViewModels.Members
{
	public class AnimalContainer : BaseContainer<MemberViewModel, Animal>
    {
		public AnimalContainer(MemberViewModel viewModel, Animal entity) : base (viewModel, entity)
		{
		}

        protected override void ItemSelected(Animal item)
        {
			if(ParentViewModel.SelectAnimalCommand.CanExecute(this))
			{
				ParentViewModel.SelectAnimalCommand.Execute(this);
			}
        }
    }
}

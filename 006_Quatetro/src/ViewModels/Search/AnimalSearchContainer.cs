/*
 * Wraps one search result so a list row can open it: ShowSearchedItemCommand passes the wrapped
 * search's ID to ShowAnimal on the parent AnimalSearchViewModel.
 */
using Echo.Entities;
using Quatetro.Domains;
using Quatetro.Utils;
using MvvmCross.Commands;
using System.Windows.Input;

namespace Quatetro.ViewModels.Search
{
	public class AnimalSearchContainer : BaseContainer<AnimalSearchViewModel, Domains.Search>
	{
		public AnimalSearchContainer(AnimalSearchViewModel Parent_ViewModel, Domains.Search baseSearch) : base(Parent_ViewModel, baseSearch)
		{
		}

		public ICommand ShowSearchedItemCommand
		{
			// Each read builds a fresh command.
			get { return new MvxCommand(() => { ParentViewModel.ShowAnimal(this.BaseEntity.ID); }); }
		}
	}
}

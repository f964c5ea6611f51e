using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Animals
{
	/// <summary>
	/// One breed of an animal's profile, with the other parent of that breed as its companion.
	/// </summary>
	public class BreedContainer : BaseContainer<AnimalViewModel, Breed>
	{
		public BreedContainer(AnimalViewModel viewModel, Breed entity) : base(viewModel, entity)
		{
		}

		public Animal Companion { get; set; }
	}
}

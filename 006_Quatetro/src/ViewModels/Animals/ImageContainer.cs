using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Animals
{
	/// <summary>
	/// One image on an animal's profile.
	/// </summary>
	public class ImageContainer : BaseContainer<AnimalViewModel, Image>
	{
		public ImageContainer(AnimalViewModel viewModel, Image entity) : base(viewModel, entity)
		{
		}
	}
}

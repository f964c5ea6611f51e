using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Animals
{
	/// <summary>
	/// One video on an animal's profile.
	/// </summary>
	public class VideoContainer : BaseContainer<AnimalViewModel, Video>
	{
		public VideoContainer(AnimalViewModel viewModel, Video entity) : base(viewModel, entity)
		{
		}
	}
}

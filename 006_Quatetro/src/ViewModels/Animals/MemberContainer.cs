using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Animals
{
	/// <summary>
	/// One owner or breeder on an animal's profile.
	/// </summary>
	public class MemberContainer : BaseContainer<AnimalViewModel, Member>
	{
		public MemberContainer(AnimalViewModel viewModel, Member entity) : base(viewModel, entity)
		{
		}
	}
}

/*
 * Holds no state or commands of its own: an empty constructor on top of BaseViewModel is all it
 * adds.
 */
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Network.Breed;
using Quatetro.Services.Repository;
using Quatetro.Services.Workflow;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Animals;

namespace Quatetro.ViewModels.Favorites
{
    public class FavoriteViewModel : BaseViewModel
    {

        public FavoriteViewModel()
        {
        }
    }
}

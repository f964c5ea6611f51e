/*
 * Wraps an Animal for display in a list. On selection it asks the parent favorites view model to
 * show the animal, if that parent can still be obtained, and then runs the base selection
 * handling.
 */
using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Favorites
{
    public class AnimalContainer : BaseContainer<FavoriteAnimalsViewModel, Animal>
    {
        public AnimalContainer(FavoriteAnimalsViewModel Parent_ViewModel, Animal animal) : base(Parent_ViewModel, animal) { }

        protected override void ItemSelected(Animal item)
        {
            // If the parent cannot be obtained, no navigation happens, but the base handler still
            // runs.
            if (m_ParentViewModel.TryGetTarget(out FavoriteAnimalsViewModel parent_ViewModel))
                parent_ViewModel.ShowAnimal(item);

            base.ItemSelected(item);
        }
    }
}

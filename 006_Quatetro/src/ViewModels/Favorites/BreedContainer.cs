/*
 * Wraps a Breed for a favorites list and exposes commands for tapping the father, the mother or
 * the breed itself, each forwarded to FavoriteBreedsViewModel. Each command is created on first
 * read and then reused.
 */
using Quatetro.Domains;
using Quatetro.Utils;
using MvvmCross.Commands;
using System.Windows.Input;

namespace Quatetro.ViewModels.Favorites
{
    public class BreedContainer : BaseContainer<FavoriteBreedsViewModel, Breed>
    {
        private ICommand m_FatherClick;
        private ICommand m_MotherClick;
        private ICommand m_BreedClickCommand;

        public BreedContainer( FavoriteBreedsViewModel Parent_ViewModel, Breed breed ) : base( Parent_ViewModel, breed )
        {
        }

        public ICommand FatherClickCommand
        {
            get
            {
                m_FatherClick = m_FatherClick ?? new MvxCommand( () =>
                {
                    // The parent is reached through TryGetTarget, and if that fails the tap does
                    // nothing. The same holds for the mother and breed commands.
                    if( m_ParentViewModel.TryGetTarget( out FavoriteBreedsViewModel vm ) )
                        vm.ShowAnimal( BaseEntity.Father );
                } );
                return m_FatherClick;
            }
        }

        public ICommand MotherClickCommand
        {
            get
            {
                m_MotherClick = m_MotherClick ?? new MvxCommand( () =>
                {
                    if( m_ParentViewModel.TryGetTarget( out FavoriteBreedsViewModel vm ) )
                        vm.ShowAnimal( BaseEntity.Mother );
                } );
                return m_MotherClick;
            }
        }

        public ICommand BreedClickCommand
        {
            get
            {
                m_BreedClickCommand = m_BreedClickCommand ?? new MvxCommand( () =>
                {
                    if( m_ParentViewModel.TryGetTarget( out FavoriteBreedsViewModel vm ) )
                        vm.ShowBreed( BaseEntity );
                } );
                return m_BreedClickCommand;
            }
        }
    }
}

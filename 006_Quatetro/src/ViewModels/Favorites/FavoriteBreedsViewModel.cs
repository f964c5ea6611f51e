/*
 * Loads the user's favorite breeds page by page and shows each as a BreedContainer with its father
 * and mother filled in. LoadDataAsync fetches a page through IFavoriteBreedDataService, using
 * ProcessJob for paging, and AddBreeds completes each breed before appending it. Incomplete breeds
 * are fetched again, with both parents, from the network services and written back to the breed
 * repository. Complete ones take their parents from the local animal repository. ShowBreed records
 * the breed ID with the workflow service, then opens BreedViewModel.
 */
using Quatetro.Domains;
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Network.Breed;
using Quatetro.Services.Repository;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Joker.Job;

namespace Quatetro.ViewModels.Favorites
{
    public class FavoriteBreedsViewModel : BaseJobPaginatedViewModel
    {
        protected readonly IFavoriteBreedDataService m_FavoriteBreedDataService;
        protected readonly IGlobalWorkflowService m_WorkflowService;
        protected readonly IBreedDataService m_BreedService;
        protected readonly IAnimalDataService m_AnimalService;
        protected readonly IBreedRepositoryService m_BreedRepository;
        protected readonly IAnimalRepositoryService m_AnimalRepository;
        private List<BreedContainer> m_FavoriteBreeds = new List<BreedContainer>();

        public FavoriteBreedsViewModel( IFavoriteBreedDataService DataService, IGlobalWorkflowService WorkflowService, IBreedDataService BreedService, IAnimalDataService AnimalService, IBreedRepositoryService BreedRepository, IAnimalRepositoryService AnimalRepository )
        {
            m_FavoriteBreedDataService = DataService;
            m_WorkflowService = WorkflowService;
            m_AnimalService = AnimalService;
            m_BreedService = BreedService;
            m_BreedRepository = BreedRepository;
            m_AnimalRepository = AnimalRepository;
        }

        public List<BreedContainer> FavoriteBreeds
        {
            get { return m_FavoriteBreeds; }
            set
            {
                m_FavoriteBreeds = value;
                RaisePropertyChanged( () => FavoriteBreeds );
            }
        }

        public string FooterText
        {
            get
            {
                // Follows the same footer rules as the favorite animals list. An empty list gives
                // no text, a finished list reports the loaded count, and otherwise the progress
                // text is shown with or without a known total.
                int count = FavoriteBreeds.Count;
                int total = ProcessJob.Total;
                if( count == 0 )
                    return "";
                if( !ProcessJob.HasMorePages )
                    return GlobalTextSource.GetText( "pagination_all_loaded" ).Replace( "%total%", count.ToString() );
                if( total > 0 )
                    return GlobalTextSource.GetText( "pagination_progress" ).Replace( "%total%", total.ToString() ).Replace( "%count%", count.ToString() );
                else
                    return GlobalTextSource.GetText( "pagination_count" ).Replace( "%count%", count.ToString() );
            }
        }

        public ICommand BreedSelectedCommand
        {
            get
            {
                // The bound view passes the tapped BreedContainer, whose breed is opened through
                // ShowBreed.
                return new MvxCommand<BreedContainer>( ( BreedContainer container ) =>
                    {
                        ShowBreed( container.BaseEntity );
                    } );
            }
        }

        public override async Task LoadDataAsync( bool IgnoreCache )
        {
            try
            {
                if( IgnoreCache )
                {
                    // A refresh drops the shown breeds and resets paging before fetching.
                    FavoriteBreeds.Clear();
                    ProcessJob.Reset();
                }
                List<Breed> result = await m_FavoriteBreedDataService.GetCollection( ProcessJob, IgnoreCache );
                await AddBreeds( result, IgnoreCache );
            }
            catch( Exception e )
            {
                OnError( e );
            }
        }

        public async Task AddBreeds( List<Breed> newBreeds, bool IgnoreCache )
        {
            try
            {
                // With nothing to add, the list and footer are left untouched.
                if( newBreeds == null || newBreeds.Count == 0 )
                    return;
                // Set before any parent animal is fetched, since those fetches go through this
                // service.
                m_AnimalService.ImageDim = ImageDimension.DIM_Types.DIM_400_300;
                List<BreedContainer> breeds = new List<BreedContainer>();
                for( int i = 0; i < newBreeds.Count; i++ )
                {
                    if( newBreeds[i].IsIncomplete )
                    {
                        // The fetched breed replaces the entry in the caller's own list. Its
                        // parents are then fetched by their IDs, and the completed breed is stored
                        // with Update.
                        newBreeds[i] = await m_BreedService.Get( newBreeds[i].ID, IgnoreCache );
                        newBreeds[i].Father = await m_AnimalService.Get( newBreeds[i].Father_ID, IgnoreCache );
                        newBreeds[i].Mother = await m_AnimalService.Get( newBreeds[i].Mother_ID, IgnoreCache );
                        m_BreedRepository.Update( newBreeds[i] );
                    }
                    else
                    {
                        // Complete breeds read their parents from the local animal repository
                        // only, with no network call.
                        newBreeds[i].Father = m_AnimalRepository.Find( newBreeds[i].Father_ID );
                        newBreeds[i].Mother = m_AnimalRepository.Find( newBreeds[i].Mother_ID );
                    }
                    breeds.Add( new BreedContainer( this, newBreeds[i] ) );
                }
                // The batch is appended only after every breed is done, so an exception midway
                // adds none of this page and goes to OnError.
                FavoriteBreeds.AddRange( breeds );
                RaisePropertyChanged( () => FavoriteBreeds );
                RaisePropertyChanged( () => FooterText );
            }
            catch( Exception e )
            {
                OnError( e );
            }
        }

        public async void ShowAnimal( Animal animal )
        {
            var param = new AnimalViewModel.InitParameter() { Animal_ID = animal.ID };
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>( param );
        }

        public async void ShowBreed( Breed breed )
        {
            // 1. Workflow-Service part
            WorkflowItem<int> wfItem = new WorkflowItem<int>( "BreedID", breed.ID );
            // The item is stored under this view model's name before navigating, so it is already
            // in place when navigation begins.
            m_WorkflowService.PutItem( nameof( FavoriteBreedsViewModel ), wfItem );
            // 2. Changes the current view 
            var param = new BreedViewModel.InitParameter() { Breed_ID = breed.ID };
            await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>( param );
        }
    }
}

/*
 * Loads the user's favorite animals page by page through IFavoriteAnimalDataService and shows them
 * as AnimalContainer items. LoadDataAsync fetches a page, using ProcessJob for paging state, and
 * AddAnimals appends it to the list. Pages therefore build up until a refresh with IgnoreCache
 * clears the list and resets the job. FooterText sums up how many are loaded, and ShowAnimal opens
 * an animal by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Quatetro.ViewModels.Common;
using Quatetro.Domains;
using Quatetro.Services.Network.Animal;
using Quatetro.Services.Repository;
using MvvmCross.Navigation;
using Quatetro.ViewModels.Animals;
using Quatetro.Utils;

namespace Quatetro.ViewModels.Favorites
{
    public class FavoriteAnimalsViewModel : BaseJobPaginatedViewModel
    {
        private IFavoriteAnimalDataService m_FavoriteAnimalDataService;
        private List<AnimalContainer> m_FavoriteAnimals = new List<AnimalContainer>();

        public FavoriteAnimalsViewModel( IFavoriteAnimalDataService DataService )
        {
            m_FavoriteAnimalDataService = DataService;
        }

        public List<AnimalContainer> FavoriteAnimals
        {
            get { return m_FavoriteAnimals; }
            set
            {
                m_FavoriteAnimals = value;
                RaisePropertyChanged( () => FavoriteAnimals );
            }
        }

        public string FooterText
        {
            get
            {
                int count = FavoriteAnimals.Count;
                int total = ProcessJob.Total;
                // An empty list gets no footer. Once HasMorePages is false, the all-loaded text
                // gets the loaded count as %total%. Otherwise, with 20 loaded of a known total of
                // 57, the progress text gets 57 for %total% and 20 for %count%; without a known
                // total, only the count is filled in.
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

        public override async Task LoadDataAsync( bool IgnoreCache )
        {
            try
            {
                if( IgnoreCache )
                {
                    // Clearing and resetting before the fetch makes the fetched page replace what
                    // was shown instead of adding to it.
                    FavoriteAnimals.Clear();
                    ProcessJob.Reset();
                }
                // The image size is set on the service before the request that uses it.
                m_FavoriteAnimalDataService.ImageDim = ImageDimension.DIM_Types.DIM_400_300;
                AddAnimals( await m_FavoriteAnimalDataService.GetCollection( ProcessJob, IgnoreCache ) );
            }
            catch( Exception e )
            {
                OnError( e );
            }
        }

        private void AddAnimals( List<Animal> newAnimals )
        {
            // A null or empty page changes nothing and raises no notices, so FooterText isn't
            // refreshed either.
            if( newAnimals == null || newAnimals.Count == 0 )
                return;
            List<AnimalContainer> animals = new List<AnimalContainer>();
            foreach( Animal animal in newAnimals )
                animals.Add( new AnimalContainer( this, animal ) );
            // Added to the existing list in place, so the explicit notices below are what make
            // bindings see the new items and footer.
            FavoriteAnimals.AddRange( animals );
            RaisePropertyChanged( () => FavoriteAnimals );
            RaisePropertyChanged( () => FooterText );
        }

        public async void ShowAnimal( Animal animal )
        {
            var param = new AnimalViewModel.InitParameter() { Animal_ID = animal.ID };
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>( param );
        }
    }
}

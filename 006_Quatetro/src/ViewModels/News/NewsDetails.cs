/*
 * Shows the details of one news entry. Prepare stores the news ID, and LoadDataAsync looks the
 * entry up in the news repository. Based on the news type, it turns the entry's referrers or media
 * into a list of NewsDetailsContainer items, one per source element and in the same order.
 * Selecting an item maps its list position back to that source element and navigates to the
 * matching video, animal, breed or album page. Breed containers pick their layout from their
 * referrer's mating and litter flags, and their father and mother commands call back into the view
 * model to open the parent animals.
 */
using Echo.Services.Repository;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Plugin.File;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quatetro.ViewModels.News
{
    #region Container
    /// <summary>
    /// Pairs a news entry with the data of one referrer or media item, and Display tells the view
    /// which layout to use for it.
    /// </summary>
    public class NewsDetailsContainer : BaseContainer<NewsDetailsViewModel, Domains.News>
    {
        private string m_Title;
        private string m_Subtitle;
        private string m_URL;
        private int m_ID;
        private NewsReferrer m_Detail_Breed;

        public enum DisplayType { Album, Animal, Breed, Breed_Planning, Breed_LittersAdded, Video, Separator, SingleImage, GifVideo };

        public NewsDetailsContainer(NewsDetailsViewModel vm, Domains.News baseEntity,  NewsDetailsContainer.DisplayType dt) : base(vm, baseEntity)
        {
            // For breed containers this value is replaced as soon as Detail_Breed is set, because
            // its setter runs SetDisplayType.
            Display = dt; //default
        }
        public NewsDetailsContainer.DisplayType Display { get; private set; }

        public string Title { get => m_Title; set => m_Title = value; }
        public string Subtitle { get => m_Subtitle; set => m_Subtitle = value; }
        public string URL { get => m_URL; set => m_URL = value; }
        public int ID { get => m_ID; set => m_ID = value; }

        /// <summary>
        /// Setting this raises the change notification first and then recomputes Display from the
        /// referrer's flags, and a null value makes SetDisplayType throw on its first flag read.
        /// </summary>
        public NewsReferrer Detail_Breed
        {
            get => m_Detail_Breed;
            set
            {
                m_Detail_Breed = value;
                RaisePropertyChanged(() => Detail_Breed);
                SetDisplayType();
            }
        }

        /// <summary>
        /// Each read builds a new command that opens the animal page for the referrer's FatherID,
        /// so Detail_Breed must be set before it runs.
        /// </summary>
        public ICommand SelectFatherCommand
        {
            get => new MvxCommand(()=> ParentViewModel.SelectBreedNewsAnimal(Detail_Breed.FatherID));
        }
        public ICommand SelectMotherCommand
        {
            get => new MvxCommand(() => ParentViewModel.SelectBreedNewsAnimal(Detail_Breed.MotherID));
        }

        /// <summary>
        /// Neither flag shown gives Breed_Planning, mating day only gives Breed, and both give
        /// Breed_LittersAdded. The remaining case, a litter day without a mating day, leaves
        /// Display unchanged and reports an error to the parent view model.
        /// </summary>
        private void SetDisplayType()
        {
            if (!Detail_Breed.ShowMatingday && !Detail_Breed.ShowLitterday)
                Display = DisplayType.Breed_Planning;
            else if (Detail_Breed.ShowMatingday && !Detail_Breed.ShowLitterday)
                Display = DisplayType.Breed;
            else if (Detail_Breed.ShowMatingday && Detail_Breed.ShowLitterday)
                Display = DisplayType.Breed_LittersAdded;
            else
                ParentViewModel.OnError(new Exception("NewsDetailsContainer => Unknown DisplayType"));
        }
    }
    #endregion


    #region NewsDetailsViewModel
    /// <summary>
    /// Must be prepared with an InitParameter before LoadDataAsync runs, since the repository
    /// lookup uses the stored news ID.
    /// </summary>
    public class NewsDetailsViewModel : BaseJobRefreshViewModel, IMvxViewModel<NewsDetailsViewModel.InitParameter>
    {
        #region Members
        protected INewsRepositoryService m_NewsRepositoryService;
        protected int m_News_ID;
        private Domains.News m_CurrentNews;
        /// <summary>
        /// Starts empty, so bindings see an empty list until a load succeeds. It keeps its previous
        /// value when the entry is not found or its type is unknown.
        /// </summary>
        private List<NewsDetailsContainer> m_NewsDetailList = new List<NewsDetailsContainer>();
        #endregion

        #region Commands
        public ICommand ItemSelectedCommand
        {
            get =>
                new MvxCommand<NewsDetailsContainer>((NewsDetailsContainer item) =>
                {
                    SelectItem(item);
                });
        }
        public ICommand SelectCreatorCommand
        {
            // Reads CurrentNews only when executed, so it works only after LoadDataAsync has found
            // the entry.
            get => new MvxCommand(() => SelectNewsCreator(CurrentNews.News_Creator.Remote_ID));
        }

        #endregion

        #region Properties
        /// <summary>
        /// Replacing the whole list raises a single change notification, and the Load methods build
        /// a new list rather than editing this one.
        /// </summary>
        public List<NewsDetailsContainer> NewsDetailList { get => m_NewsDetailList; set { m_NewsDetailList = value; RaisePropertyChanged(() => NewsDetailList); } }
        public Domains.News CurrentNews { get => m_CurrentNews; set { m_CurrentNews = value; RaisePropertyChanged(() => CurrentNews); } }
        #endregion

        #region Constructor
        public NewsDetailsViewModel(INewsRepositoryService newsRepositoryService)
        {
            m_NewsRepositoryService = newsRepositoryService;
        }
        #endregion

        #region Overrides
        public void Prepare(InitParameter parameter)
        {
            m_News_ID = parameter.News_ID;
        }
        public override async Task LoadDataAsync(bool IgnoreCache)
        {
            // The lookup is synchronous, and a null result leaves NewsDetailList untouched.
            CurrentNews = m_NewsRepositoryService.Find(m_News_ID);

            if (CurrentNews != null)
            {
                switch (CurrentNews.News_Type)
                {
                    // Both breed types share LoadBreeds, and the planning variant is told apart
                    // later by each container's own flags.
                    case Domains.News.NewsTypes.ADD_NEW_BREED:
                    case Domains.News.NewsTypes.ADD_NEW_BREED_PLANNING: 
                        NewsDetailList = LoadBreeds(CurrentNews);
                        break;
                    case Domains.News.NewsTypes.ADD_NEW_ANIMAL:
                        NewsDetailList = LoadAnimals(CurrentNews);
                        break;
                    case Domains.News.NewsTypes.ADD_MOVIES_TO_ANIMAL:
                        NewsDetailList = LoadMovies(CurrentNews);
                        break;
                    case Domains.News.NewsTypes.ADD_NEW_ALBUM:
                        NewsDetailList = LoadAlben(CurrentNews);
                        break;
                    default:
                        // Logs the entry through its string form and leaves the list as it was.
                        Mvx.IoCProvider.Resolve<IMvxLog>().Warn(string.Format("unknown News_Type {0}", CurrentNews));
                        break;
                }
            }
        }
        #endregion

        #region Load Animals for different ContentTypes
        /// <summary>
        /// Builds one Video container per media item, keyed by the media ID, showing its thumbnail
        /// with an empty title.
        /// </summary>
        private List<NewsDetailsContainer> LoadMovies(Domains.News news)
        {
            return news.News_Media.Select((n) =>
            {
                return new NewsDetailsContainer(this, news, NewsDetailsContainer.DisplayType.Video) { ID = n.ID, Title = "", URL = n.Thumbnail };
            }).ToList();
        }
        /// <summary>
        /// Builds one Animal container per referrer from its remote ID, name, race and thumbnail.
        /// </summary>
        private List<NewsDetailsContainer> LoadAnimals(Domains.News news)
        {
            return news.News_Referrer.Select((n) =>
            {
                return new NewsDetailsContainer(this, news, NewsDetailsContainer.DisplayType.Animal) { ID = n.Remote_ID, Title = n.Name, Subtitle = n.Race, URL = n.Thumbnail };
            }).ToList();
        }
        private List<NewsDetailsContainer> LoadBreeds(Domains.News news)
        {
            return news.News_Referrer.Select((n) =>
            {
                // Detail_Breed is set in the initializer after the constructor, so the Breed
                // passed here gets overwritten. A referrer with mating day shown and litter day
                // hidden stays Breed, while one with both hidden becomes Breed_Planning.
                return new NewsDetailsContainer(this, news, NewsDetailsContainer.DisplayType.Breed) { ID = n.Remote_ID, Title = n.Name, Detail_Breed = n };
            }).ToList();
        }
        private List<NewsDetailsContainer> LoadAlben(Domains.News news)
        {
            return news.News_Referrer.Select((n) =>
            {
                return new NewsDetailsContainer(this, news, NewsDetailsContainer.DisplayType.Album) { ID = n.Remote_ID, Title = n.Name, URL = n.Thumbnail };
            }).ToList();
        }
        #endregion

        #region Default Actions
        public void SelectItem(NewsDetailsContainer item)
        {
            // A position in NewsDetailList matches the same position in News_Media or
            // News_Referrer, because the Load methods build the list with Select in source order.
            // For example, item 2 of a video list plays News_Media[2].
            int Index = NewsDetailList.IndexOf(item);

            switch (CurrentNews.News_Type)
            {
                // Videos and albums are handled here; LoadDataAsync builds their lists with
                // LoadMovies and LoadAlben.
                case Domains.News.NewsTypes.ADD_MOVIES_TO_ANIMAL:
                    ShowVideo(CurrentNews.News_Media[Index]);
                    break;
                case Domains.News.NewsTypes.ADD_NEW_ANIMAL:
                    ShowAnimal(CurrentNews.News_Referrer[Index].Remote_ID);
                    break;
                case Domains.News.NewsTypes.ADD_NEW_BREED:
                    ShowBreed(CurrentNews.News_Referrer[Index].Remote_ID);
                    break;
                case Domains.News.NewsTypes.ADD_NEW_ALBUM:
                    ShowAlbum(CurrentNews.News_Referrer[Index].Remote_ID);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Whichever media item was chosen, the referrer passed on is the entry's first referrer,
        /// and playback starts at position 0.
        /// </summary>
        public async void ShowVideo(NewsMedia media)
        {
            await NavigationService.Navigate<VideoViewModel, VideoViewModel.InitParameter>(
                new VideoViewModel.InitParameter
                {
                    Init_Type = VideoViewModel.InitParameter.InitType.FromObject,
                    Ref_Type = Domains.Video.RefTypes.Unknown,
                    Referrer_ID = CurrentNews.News_Referrer[0].Remote_ID,
                    Local_ID = media.ID,
                    IsPremium = media.IsPremium,
                    Source = media.Source,
                    Thumbnail = media.Thumbnail,
                    StartPosition = 0
                });
        }
        public async void ShowAnimal(int ID)
        {
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter() { Animal_ID = ID });
        }
        public async void ShowBreed(int ID)
        {
            await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter() { Breed_ID = ID });
        }
        public async void ShowAlbum(int ID)
        {
            await NavigationService.Navigate<AlbumViewModel, AlbumViewModel.InitParameter>(new AlbumViewModel.InitParameter() { Album_ID = ID });
        }
        /// <summary>
        /// Called by SelectCreatorCommand with the creator's remote ID to open that member's page.
        /// </summary>
        internal async void SelectNewsCreator(int Creator_RemoteID)
        {
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter() { Member_ID = Creator_RemoteID });
        }
        /// <summary>
        /// Called by the breed containers' father and mother commands, and it opens the same animal
        /// page as ShowAnimal.
        /// </summary>
        internal async void SelectBreedNewsAnimal(int Animal_RemoteID)
        {
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter() { Animal_ID = Animal_RemoteID });
        }

        #endregion

        /// <summary>
        /// Carries the news ID that Prepare stores for the later repository lookup.
        /// </summary>
        public class InitParameter : Joker.ViewModels.IInitParameter
        {
            public int News_ID { get; set; }
        }
    }
    #endregion
}

/*
 * Drives a paginated news feed, loading pages through ProcessJob from the local repository or the
 * network, filtering and wrapping them in NewsContainer items held in NewsList, and routing taps
 * on creators, referrers, media and special notices to navigation. A normal load shows cached
 * items first, then fetches from the network in the background without touching the list, only
 * setting HasNewItems; ShowNewItemsCommand then reloads from the repository, prepends, and asks
 * the view to scroll to the top. A refresh resets the paging state, removes special notices and
 * prepends network items, while PaginateNext appends the next page. Every load also fills the
 * user's thumbnail once and updates the message badge.
 */
using Enigma.Helpers;
using Echo.Services.Repository;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Services.Network.Event;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Network.News;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.ContactWizard;
using Quatetro.ViewModels.Members;
using Quatetro.ViewModels.Search;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quatetro.ViewModels.News
{
    /// <summary>
    /// News Paginated View Model
    /// </summary>
    public class NewsViewModel : BaseJobPaginatedViewModel
    {
        #region Fields
        List<NewsContainer> _newsList = new List<NewsContainer>();
        string _userImageUrl;
        /// <summary>
        /// Also drives BadgeVisibility, which its setter notifies alongside.
        /// </summary>
        private int _messageBadge;
        string _videoError;
        bool _hasNewItems;
        bool _shouldScrollToTop;
        protected readonly INewsDataService _newsDataService;
        protected readonly ISystemNewsDataService _systemNewsDataService;
        protected readonly IBreakingNewsDataService _breakingNewsDataService;
        protected readonly INewsRepositoryService _newsRepository;
        ICommand _showSearchCommand;
        ICommand _showMessageCommand;
        #endregion Fields


        #region Public Properties

        /// <summary>
        /// The URL to the profile picture
        /// </summary>
        public string UserImageURL
        {
            get => _userImageUrl;
            set
            {
                _userImageUrl = value;
                RaisePropertyChanged(() => UserImageURL);
            }
        }

        /// <summary>
        /// The count of unread messages
        /// </summary>
        public int MessageBadge
        {
            get => _messageBadge;
            set
            {
                _messageBadge = value;
                RaisePropertyChanged(() => MessageBadge);
                RaisePropertyChanged(() => BadgeVisibility);
            }
        }

        /// <summary>
        /// Is the message badge visible
        /// </summary>
        public bool BadgeVisibility => MessageBadge > 0;

        /// <summary>
        /// Is there an error with video playback
        /// </summary>
        public string VideoError
        {
            get => _videoError;
            set
            {
                _videoError = value;
                RaisePropertyChanged(() => VideoError);
            }
        }

        /// <summary>
        /// Whether there are new items available
        /// </summary>
        public bool HasNewItems
        {
            get => _hasNewItems;
            set
            {
                _hasNewItems = value;
                RaisePropertyChanged(() => HasNewItems);
            }
        }

        /// <summary>
        /// Should the news list scroll back to the top
        /// </summary>
        public bool ShouldScrollToTop
        {
            get => _shouldScrollToTop;
            set
            {
                _shouldScrollToTop = value;
                RaisePropertyChanged(() => ShouldScrollToTop);
            }
        }

        /// <summary>
        /// Collection of news items
        /// </summary>
        public List<NewsContainer> NewsList { get => _newsList;
            set
            {
                _newsList = value;
                RaisePropertyChanged(() => NewsList);
                RaisePropertyChanged(() => FooterText);
            }
        }

        /// <summary>
        /// The text display within the footer of the collection list
        /// </summary>
        public string FooterText
        {
            get
            {
                // Example: 20 items shown, ProcessJob.Total 55 and more pages left gives the
                // progress text with %count% 20 and %total% 55; with no more pages it gives the
                // all-loaded text with 20 as the total; an empty list gives an empty footer.
                var Current_Count = NewsList.Count;
                var Total_Count = ProcessJob.Total;

                if (Current_Count == 0)
                {
                    return "";
                }
                else if (!ProcessJob.HasMorePages)
                {
                    return GlobalTextSource.GetText("pagination_all_loaded").Replace("%total%", Current_Count.ToString());
                }
                else if (Total_Count > 0)
                {
                    return GlobalTextSource.GetText("pagination_progress").Replace("%total%", Total_Count.ToString()).Replace("%count%", Current_Count.ToString());
                }
                return GlobalTextSource.GetText("pagination_count").Replace("%count%", Current_Count.ToString());
            }
        }
        #endregion Properties


        #region Commands

        /// <summary>
        /// Command to click on document search button
        /// </summary>
        public ICommand ShowSearchCommand
        {
            get
            {
                // Created on first access and reused, so the view always binds the same command
                // instance.
                _showSearchCommand = _showSearchCommand ?? new MvxAsyncCommand(async () =>
                {
                    await NavigationService.Navigate<SearchViewModel>();
                });
                return _showSearchCommand;
            }
        }

        /// <summary>
        /// Command to click on the messages button
        /// </summary>
        public ICommand ShowMessageCommand
        {
            get
            {
                _showMessageCommand = _showMessageCommand ?? new MvxAsyncCommand(async () =>
                {
                    await NavigationService.Navigate<Messages.MessageViewModel>();
                });
                return _showMessageCommand;
            }
        }

        /// <summary>
        /// Command to show the page of the current member
        /// </summary>
        public ICommand SelectCreatorCommand
        {
            get
            {
                // Opens the member page of the signed-in user, taken from the stored user id.
                return new MvxCommand(() => SelectNewsCreator(Enigma.Helpers.Settings.UserId));
            }
        }

        /// <summary>
        /// Command to show the own profile
        /// </summary>
        public ICommand SelectProfileCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await NavigationService.Navigate<ProfileViewModel>();
                });
            }
        }

        ICommand m_ShowNewItemsCommand;
        public ICommand ShowNewItemsCommand
        {
            get
            {
                // Lazily created and reused; runs the cache reload that prepends new items and
                // scrolls to the top.
                m_ShowNewItemsCommand = m_ShowNewItemsCommand ?? new MvxCommand(LoadNewData);
                return m_ShowNewItemsCommand;
            }
        }
        #endregion Commands


        #region Constructor and Destructor
        public NewsViewModel(INewsDataService newsDataService, ISystemNewsDataService systemNewsDataService, IBreakingNewsDataService breakingNewsDataService, INewsRepositoryService newsRepository)
        {
            _newsDataService = newsDataService;
            _systemNewsDataService = systemNewsDataService;
            _breakingNewsDataService = breakingNewsDataService;
            _newsRepository = newsRepository;
            // The feed starts with no new-items hint until a load compares dates.
            HasNewItems = false;
        }
        #endregion Constructor and Destructor


        #region Public Methods
        /// <summary>
        /// Load Data from repository without displaying the loading screen
        /// </summary>
        public override void LoadData(bool Refreshing)
        {
            //Refresh
            if (Refreshing)
            {
                // Paging restarts at the first page; NewsList itself is not cleared, so
                // FilterElements drops items already shown and only unseen ones are prepended.
                ProcessJob.Reset();
                DeleteSpecialNotices();
                // Network load that ignores the cache and shows the results at the head of the
                // list.
                ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Refresh, () => LoadNewsItems(IgnoreCache: true, LoadOnlyFromCache: false, AddToView: true, Append: false));
            }
            //Cache Load
            //Update from remote after data is displayed
            else
            {
                //Cache
                ProcessJob.InvokeLoadingBlock_Waitable(ProcessingJob.LoadingType.Refresh, () => LoadNewsItems(IgnoreCache: false, LoadOnlyFromCache: true, AddToView: true, Append: false))
                    //Remote Update
                    .ContinueWith(t =>
                    {
                        // The offset is reset again so the network fetch starts from the first
                        // page rather than after the cached page.
                        ProcessJob.Reset();
                        // AddToView is false, so this pass only fetches and recomputes
                        // HasNewItems; the user pulls the new items in through
                        // ShowNewItemsCommand.
                        ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Refresh, () => LoadNewsItems(IgnoreCache: true, LoadOnlyFromCache: false, AddToView: false, Append: false));
                    });
            }
        }

        /// <summary>
        /// Loads some new data and prepends it
        /// </summary>
        public void LoadNewData()
        {
            ProcessJob.Reset();
            // Reads the first page from the repository; items already in the list are filtered
            // out, so only unseen ones are prepended.
            ProcessJob.InvokeLoadingBlock_Waitable(ProcessingJob.LoadingType.Refresh, () => LoadNewsItems(IgnoreCache: false, LoadOnlyFromCache: true, AddToView: true, Append: false))
                .ContinueWith(t =>
                {
                    // Runs only after the cache load finishes, so the view scrolls once the new
                    // items are in place.
                    ShouldScrollToTop = true;
                    RaisePropertyChanged(() => ShouldScrollToTop);
                });
        }

        /// <summary>
        /// Load next part of data
        /// </summary>
        public override void PaginateNext()
        {
            // Uses the current Limit and Offset of ProcessJob and appends the page to the end of
            // the list.
            ProcessJob.InvokeLoadingBlock(ProcessingJob.LoadingType.Page, () => LoadNewsItems(IgnoreCache: false, LoadOnlyFromCache: false, AddToView: true, Append: true));
        }
        #endregion Public Methods


        #region Private Methods
        /// <summary>
        /// Loads the news items assigned to this instance
        /// </summary>
        /// <param name="IgnoreCache">Load Data from the Internet (Network is used)</param>
        /// <param name="LoadOnlyFromCache">Load Data only from Cache</param>
        internal async Task LoadNewsItems(bool IgnoreCache, bool LoadOnlyFromCache, bool AddToView, bool Append)
        {
            //Load Own History
            if (string.IsNullOrEmpty(UserImageURL))
            {
                // The thumbnail is loaded only while UserImageURL is empty, so later loads skip
                // this call; IgnoreCache is passed through to the member service.
                var memberDataService = Mvx.IoCProvider.Resolve<IMemberDataService>();
                memberDataService.ImageDim = ImageDimension.DIM_Types.DIM_40_40;

                // Expects a profile back; its Thumbnail becomes the header picture.
                var Profile = await memberDataService.Get(Enigma.Helpers.Settings.UserId, IgnoreCache);
                UserImageURL = Profile.Thumbnail;
            }

            List<Domains.News> news;
            if (LoadOnlyFromCache)
            {
                // Reads one page straight from the repository using the paging state, with no
                // network call and no referred-data update.
                news = _newsRepository.Paginate(ProcessJob.Limit, ProcessJob.Offset);

                AddPicForNewProfilPic(news);
            }
            else
            {
                // Network path: ProcessJob is handed to the service for paging, then result news
                // get their event data filled in.
                news = await _newsDataService.GetCollection(ProcessJob, IgnoreCache);

                AddPicForNewProfilPic(news);
                await UpdateReferredNewsData(news);
            }

            // Drops news that must not appear and any whose ID is already shown, so repeated loads
            // do not duplicate entries.
            var filteredNews = FilterElements(news);

            if (AddToView)
                AddSection(filteredNews, Append);

            // AddSection has already run, so with AddToView true a prepended batch sits at the
            // head of NewsList and both dates match, giving false; with AddToView false only items
            // absent from the list are compared against the list's newest item.
            var newDate = CalculateNewestItem(filteredNews);
            var oldDate = CalculateNewestItem(NewsList);
            HasNewItems = newDate > oldDate;
            
            // Every shown item recalculates its relative time text, not only the ones just added.
            RefreshTimeSinceLabels();

            // Reads index 3 of the badge service's current badges; the setter also refreshes
            // BadgeVisibility.
            MessageBadge = Mvx.IoCProvider.Resolve<IBadgeNotificationService>().CurrentBadges[3];
        }

        private async Task UpdateReferredNewsData(List<Domains.News> news_list)
        {
            bool shouldUpdate = false;
            // Only ADD_NEW_RESULT news are touched; each is expected to have at least one
            // referrer, whose first Remote_ID is used as the event id.
            foreach (var news in news_list)
            {
                //Add the event and player assigned to a new result
                if(news.News_Type == Domains.News.NewsTypes.ADD_NEW_RESULT)
                {
                    var eventService = Mvx.IoCProvider.Resolve<IEventDataService>();
                    var resultService = Mvx.IoCProvider.Resolve<IResultDataService>();
                    var evt = await eventService.Get(news.News_Referrer[0].Remote_ID);

                    // When no event comes back, News_Event stays unset but the list is still
                    // marked for a refresh.
                    if (evt != null)
                    {
                        var result = await resultService.GetCollection(evt.ID);
                        var newsEvent = new NewsEvent()
                        {
                            Name = evt.Name,
                            Class = evt.Class,
                            Location = evt.Location,
                            FinishesAt = evt.FinishesAt,
                            StartsAt = evt.StartsAt
                        };
                        news.News_Event = newsEvent;
                    }
                    shouldUpdate = true;
                }
            }
            // Because NewsList is a plain List, bindings are told to re-read the whole collection
            // and every property rather than a single item.
            if (shouldUpdate)
            {
                RaisePropertyChanged(() => NewsList);
                RaiseAllPropertiesChanged();
            }
        }

        private void RefreshTimeSinceLabels()
        {
            foreach(var news in NewsList)
            {
                news.Process_Time_Since();
            }
        }

        /// <summary>
        /// To always be the newest, delete repeated special news
        /// </summary>
        void DeleteSpecialNotices()
        {
            // Walks IDs -1, -2, -3 and -4 and deletes each one found in the repository, so the
            // next load does not reuse stored copies of these notices.
            for(int i = -1; i >= -4; i--)
            {
                var news = _newsRepository.Find(i);
                if (news != null)
                    _newsRepository.Delete(news);
            }
        }

        /// <summary>
        /// Add new items to the binded collection
        /// </summary>
        /// <param name="NewNews">List of new news items</param>
        void AddSection(List<Domains.News> NewNews, bool Append = true)
        {
            // The lazy Select is enumerated once by AddRange or InsertRange, creating one
            // container per news item with this view model as its parent.
            IEnumerable<NewsContainer> newsContainerCollection = NewNews.Select(item => new NewsContainer(this, item));

            // Append adds to the end for paging; otherwise InsertRange at 0 puts the batch at the
            // head while keeping its own order.
            if (Append)
                NewsList.AddRange(newsContainerCollection);
            else
                NewsList.InsertRange(0, newsContainerCollection);

            // NewsList is not an observable collection, so the view only sees the change through
            // these notifications, and the footer count follows it.
            RaisePropertyChanged(() => NewsList);
            RaisePropertyChanged(() => FooterText);
        }

        /// <summary>
        /// Delete all items that are supposed to be not displayed
        /// </summary>
        /// <param name="NewNews">Collection to filter</param>
        List<Domains.News> FilterElements(List<Domains.News> NewNews)
        {
            var list = new List<Domains.News>();

            foreach (var news in NewNews)
            {
                //No animal (deleted), also filter it
                if (news.News_Type == Domains.News.NewsTypes.ADD_NEW_ANIMAL && string.IsNullOrEmpty(news.News_Referrer[0].Thumbnail))
                    continue;

                //Find this news already added
                bool alreadyAdded = false;
                // Linear scan over the shown items for each incoming item; duplicates inside the
                // incoming batch itself are not removed here.
                foreach (var existingNews in NewsList)
                {
                    if (existingNews.BaseEntity.ID == news.ID)
                    {
                        alreadyAdded = true;
                        break;
                    }
                }

                if (alreadyAdded)
                    continue;

                list.Add(news);
            }

            return list;
        }

        private long CalculateNewestItem(List<NewsContainer> newsList)
        {
            var list = newsList.Select(x => x.BaseEntity).ToList();
            return CalculateNewestItem(list);
        }

        private long CalculateNewestItem(List<Domains.News> newsList)
        {
            // Takes the Create_Date of the first item with a positive ID, so it relies on the list
            // being ordered newest first; special notices with IDs of 0 or below are skipped.
            // Example: IDs [-2, 15, 9] use item 15's date, and an empty list gives 0.
            return newsList.Where(n => n.ID > 0).FirstOrDefault()?.Create_Date ?? 0;
        }

        //Interaction with news communication
        internal async void SelectNewsCreator(int Creator_RemoteID)
        {
            // async void, so callers cannot await the navigation and exceptions from it are not
            // returned to them.
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter() { Member_ID = Creator_RemoteID });
        }

        internal async void SelectBreedNewsAnimal(int Animal_RemoteID)
        {
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter() { Animal_ID = Animal_RemoteID });
        }

        internal async void SelectSpecialNotice(Domains.News BaseNews)
        {
            // Each advice type opens its own destination, either a view model or a web page whose
            // address comes from the text source; any other type does nothing.
            switch (BaseNews.News_Type)
            {
                case Domains.News.NewsTypes.ADVICE_NO_ANIMAL_ASSIGNED:
                    await NavigationService.Navigate<SearchViewModel>();
                    break;
                case Domains.News.NewsTypes.ADVICE_NO_CONTACTS:
                    await NavigationService.Navigate<ContactWizardSearchViewModel>();
                    break;
                case Domains.News.NewsTypes.ADVICE_NO_PREMIUM:
                    Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(GlobalTextSource.GetText("url_wd_benefits"));
                    break;
                case Domains.News.NewsTypes.ADVICE_NO_PROFILE_PIC:
                    Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(GlobalTextSource.GetText("url_wd_membership_settings"));
                    break;
            }
        }

        internal async void SelectNewsReferrer(Domains.News BaseNews, Domains.NewsReferrer referrer)
        {
            // A missing referrer or a Remote_ID of 0 means there is nothing to open.
            if (referrer == null || referrer.Remote_ID == 0)
                return;

            switch (BaseNews.News_Type)
            {
                case Domains.News.NewsTypes.CHANGE_CONTACT_DATA:
                case Domains.News.NewsTypes.HAS_NEW_PROFILPIC:
                    await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter() { Member_ID = referrer.Remote_ID });
                    break;
                case Domains.News.NewsTypes.ADD_NEW_ALBUM:
                    await NavigationService.Navigate<AlbumViewModel, AlbumViewModel.InitParameter>(new AlbumViewModel.InitParameter() { Album_ID = referrer.Remote_ID });
                    break;
                case Domains.News.NewsTypes.ADD_NEW_CONTACT:             //Member
                    await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter() { Member_ID = referrer.Remote_ID });
                    break;
                case Domains.News.NewsTypes.ADD_NEW_BREED:
                case Domains.News.NewsTypes.HAS_ADDED_LITTERS:
                    await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter() { Breed_ID = referrer.Remote_ID });
                    break;
                case Domains.News.NewsTypes.ADD_NEW_BREED_PLANNING:
                    await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter() { Breed_ID = referrer.Remote_ID, IsBreedPlanning = true });
                    break;
                case Domains.News.NewsTypes.ADD_NEW_ANIMAL:           //Animal
                    await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter() { Animal_ID = referrer.Remote_ID });
                    break;
                // Result, championship and event news have no referrer navigation and fall through
                // without action.
                case Domains.News.NewsTypes.ADD_NEW_RESULT:
                case Domains.News.NewsTypes.WIN_CHAMPIONSHIP:
                case Domains.News.NewsTypes.PARTICIPATE_CHAMPIONSHIP:
                    break;
                case Domains.News.NewsTypes.ADD_NEW_EVENT:
                case Domains.News.NewsTypes.PARTICIPATE_EVENT:
                case Domains.News.NewsTypes.WILL_VISIT_EVENT:
                case Domains.News.NewsTypes.REMEMBER_FOR_EVENT:
                    break;
            }
        }

        internal async void SelectNewsMedia(Domains.News BaseNews, Domains.NewsMedia media, double media_position = 0)
        {
            if (media == null)
                return;

            // Picture news open the image viewer at the tapped position; media_position is
            // truncated to an int index for images, but passed whole as StartPosition for videos.
            if (BaseNews.News_Type == Domains.News.NewsTypes.ADD_PICS_TO_ANIMAL)
            {
                await NavigationService.Navigate<ImageViewModel, ImageViewModel.InitParameter>(new ImageViewModel.InitParameter() { Image_Ref_Type = Domains.Image.ImageRefTypes.News, Referrer_ID = BaseNews.ID, Initial_Image_Pos = (int)media_position });
            }
            else if (BaseNews.News_Type == Domains.News.NewsTypes.ADD_PICS_TO_ALBUM)
            {
                // Album pictures always need a Premium account; otherwise the premium hint is
                // shown and no navigation happens.
                if(!RoleHelper.CheckRole(Domains.Member.AccountTypes.Premium, premiumText: true))
                {
                    ShowPremiumHint = true;
                    return;
                }
                await NavigationService.Navigate<ImageViewModel, ImageViewModel.InitParameter>(new ImageViewModel.InitParameter() { Image_Ref_Type = Domains.Image.ImageRefTypes.News, Referrer_ID = BaseNews.ID, Initial_Image_Pos = (int)media_position });
            }
            else if(BaseNews.News_Type == Domains.News.NewsTypes.ADD_MOVIES_TO_ANIMAL)
            {
                // Videos only check the role when the media item itself is marked premium.
                if (media.IsPremium && !RoleHelper.CheckRole(Domains.Member.AccountTypes.Premium, premiumText: true))
                {
                    ShowPremiumHint = true;
                    return;
                }
                // The referrer id is the first News_Referrer entry's Remote_ID, with Ref_Type
                // naming it as an animal.
                await NavigationService.Navigate<VideoViewModel, VideoViewModel.InitParameter>(new VideoViewModel.InitParameter() { Init_Type = VideoViewModel.InitParameter.InitType.FromObject, Ref_Type = Domains.Video.RefTypes.Animal, Referrer_ID = BaseNews.News_Referrer[0].Remote_ID, Local_ID = media.ID, IsPremium = media.IsPremium, Source = media.Source, Thumbnail = media.Thumbnail, StartPosition = media_position});
            }
            else if(BaseNews.News_Type == Domains.News.NewsTypes.ADD_MOVIES_TO_BREED)
            {
                if (media.IsPremium && !RoleHelper.CheckRole(Domains.Member.AccountTypes.Premium, premiumText: true))
                {
                    ShowPremiumHint = true;
                    return;
                }
                await NavigationService.Navigate<VideoViewModel, VideoViewModel.InitParameter>(new VideoViewModel.InitParameter() { Init_Type = VideoViewModel.InitParameter.InitType.FromObject, Ref_Type = Domains.Video.RefTypes.Breed, Referrer_ID = BaseNews.News_Referrer[0].Remote_ID, Local_ID = media.ID, IsPremium = media.IsPremium, Source = media.Source, Thumbnail = media.Thumbnail, StartPosition = media_position});
            }
            else if(BaseNews.News_Type == Domains.News.NewsTypes.ADD_NEW_ALBUM)
            {
                if (!RoleHelper.CheckRole(Domains.Member.AccountTypes.Premium, premiumText: true))
                {
                    ShowPremiumHint = true;
                    return;
                }
                await NavigationService.Navigate<ImageViewModel, ImageViewModel.InitParameter>(new ImageViewModel.InitParameter() { Image_Ref_Type = Domains.Image.ImageRefTypes.News, Referrer_ID = BaseNews.ID, Initial_Image_Pos = (int)media_position });
            }
            else if(BaseNews.News_Type == Domains.News.NewsTypes.ADD_ALBUM_TO_BREED)
            {
                if (!RoleHelper.CheckRole(Domains.Member.AccountTypes.Premium, premiumText: true))
                {
                    ShowPremiumHint = true;
                    return;
                }
                await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter() { Breed_ID = BaseNews.News_Referrer[0].Remote_ID });
            }
            else if(BaseNews.News_Type == Domains.News.NewsTypes.HAS_NEW_PROFILPIC)
            {
                await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter() { Member_ID = BaseNews.News_Creator.Remote_ID });
            }
            else if(BaseNews.News_Type == Domains.News.NewsTypes.LIVESTREAM_TEASER)
            {
                // The livestream teaser opens the Url of the first media entry of the news, not
                // the tapped media argument.
                var mediaContent = BaseNews.News_Media.FirstOrDefault();
                Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(mediaContent.Url);
            }
            else if (BaseNews.News_Type == Domains.News.NewsTypes.BREED_TEASER)
            {
                await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter() { Breed_ID = BaseNews.News_Referrer[0].Remote_ID });
            }
            else if (BaseNews.News_Type == Domains.News.NewsTypes.BREED_PLANNING_TEASER)
            {
                await NavigationService.Navigate<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter() { Breed_ID = BaseNews.News_Referrer[0].Remote_ID });
            }
        }

        /// <summary>
        /// Profile picture news get an extra media entry built from the creator's thumbnail, which
        /// is then treated as the news picture.
        /// </summary>
        void AddPicForNewProfilPic(List<Domains.News> news)
        {
            foreach(var n in news)
            {
                if(n.News_Type == Domains.News.NewsTypes.HAS_NEW_PROFILPIC)
                {
                    n.News_Media.Add(new Domains.NewsMedia() { Source = n.News_Creator.Thumbnail });
                }
            }
        }
        #endregion Private Methods
    }
}

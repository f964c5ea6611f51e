/*
 * Runs the quick search with a debounce. Each non-blank change to SearchQuery clears Results,
 * restarts a timer and marks ProcessJob as processing without a loading view. When the timer
 * fires, DoSearchAsync requests mixed results for the query as it stands at that moment. A blank
 * query stops the timer and the processing state instead. A tapped hit opens the animal or member
 * page according to its type, and ShowMore passes the query on to SearchCategoryViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Echo.Entities;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services.Network.Search;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;
using MvvmCross.Commands;

namespace Quatetro.ViewModels.Search {
    public class SearchViewModel : BaseViewModel {
        /// <summary>
        /// The interval is in seconds and is read only in the constructor, so changing this static
        /// field affects later instances only.
        /// </summary>
        public static int DEBOUNCE_INTERVAL = 2;

        public ProcessingJob ProcessJob {
            get;
            set;
        }

        private readonly ISearchDataService m_SearchService;
        private readonly Utils.Timer m_DebounceTimer;

        private List<Domains.Search> m_Results;
        public List<Domains.Search> Results {
            get {
                return m_Results;
            }
            set {
                m_Results = value;
                RaisePropertyChanged(() => Results);
                RaisePropertyChanged(() => HasResults);
            }
        }

        /// <summary>
        /// Both a null and an empty list count as no results.
        /// </summary>
        public bool HasResults {
            get {
                return Results?.Any() == true;
            }
        }

        private string m_SearchQuery;
        public string SearchQuery {
            get {
                return m_SearchQuery;
            }
            set {
                m_SearchQuery = value;
                RaisePropertyChanged(() => SearchQuery);

                // A blank or whitespace-only query does not clear Results, so the last hits stay
                // visible.
                if (string.IsNullOrWhiteSpace(m_SearchQuery)) {
                    m_DebounceTimer.Stop();
                    ProcessJob.OnProcessingStopped();
                } else {
                    Results = new List<Domains.Search>();
                    // Each non-blank change restarts the timer, so a search only starts once the
                    // typing has paused for the interval.
                    m_DebounceTimer.Restart();
                    ProcessJob.OnProcessingStarted(ProcessingJob.LoadingType.DONT_SHOW_LOADING_VIEW);
                }
            }
        }

        private ICommand m_SearchItemClickedCommand;
        public ICommand SearchItemClickedCommand {
            get {
                // The command is created on first access and then cached.
                m_SearchItemClickedCommand = m_SearchItemClickedCommand ?? new MvxCommand<Domains.Search>(item => { ShowSearchItem(item); });
                return m_SearchItemClickedCommand;
            }
        }

        private ICommand m_ShowMoreCommand;
        public ICommand ShowMoreCommand {
            get {
                m_ShowMoreCommand = m_ShowMoreCommand ?? new MvxCommand(() => { ShowMoreSearchResults(); });
                return m_ShowMoreCommand;
            }
        }

        public SearchViewModel(ISearchDataService searchService) {
            // ProcessJob is created first because the SearchQuery setter calls into it.
            ProcessJob = new ProcessingJob(this);

            this.m_SearchService = searchService;

            var DebounceTimeSpan = System.TimeSpan.FromSeconds(DEBOUNCE_INTERVAL);
            m_DebounceTimer = new Utils.Timer(DebounceTimeSpan, DoSearchAsync);
        }

        public async void DoSearchAsync() {
            // The timer is stopped as soon as the callback runs.
            m_DebounceTimer.Stop();
            EntityMeta<Meta, Domains.Search> results = await m_SearchService.SearchMixed(m_SearchQuery, 10);
            // A null response sets Results to null, which makes HasResults false.
            Results = results?.Items;
            // The processing state is cleared only after the results are assigned.
            ProcessJob.OnProcessingStopped();
        }

        public async void ShowSearchItem(Domains.Search item) {
            // A search type other than Animal or Member throws.
            switch (item.Type) {
                case Domains.Search.SearchItemType.Animal:
                    await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter {
                        Animal_ID = item.ID
                    });
                    break;

                case Domains.Search.SearchItemType.Member:
                    await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter {
                        Member_ID = item.ID
                    });
                    break;

                default:
                    throw new System.NotImplementedException("unknown search type");
            }
        }

        public async void ShowMoreSearchResults() {
            // The query as it currently stands is handed to the category page.
            await NavigationService.Navigate<SearchCategoryViewModel, SearchCategoryViewModel.InitParameter>(new SearchCategoryViewModel.InitParameter {
                SearchQuery = SearchQuery
            });
        }
    }
}

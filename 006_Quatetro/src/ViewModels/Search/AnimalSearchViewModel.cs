using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo.Entities;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Search;
using Quatetro.Utils;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels.Search {
#if false // Second copy of AnimalSearchContainer; the fuller one in AnimalSearchContainer.cs builds.
    /// <summary>
    /// Wraps one animal search hit so a list row can reach this view model as its parent.
    /// </summary>
    public class AnimalSearchContainer : BaseContainer<AnimalSearchViewModel, Domains.Search> {
        public AnimalSearchContainer(AnimalSearchViewModel Parent_ViewModel, Domains.Search baseSearch) : base(Parent_ViewModel, baseSearch) {
        }
    }
#endif

    /// <summary>
    /// Paged animal search, opened with the query typed in the quick search; each LoadData call
    /// fetches the next page for the stored query.
    /// </summary>
    public class AnimalSearchViewModel : BaseJobPaginatedViewModel, IMvxViewModel<SearchCategoryViewModel.InitParameter> {
        private readonly ISearchDataService m_DataService;
        private string m_PreviousQuery;

        private List<Domains.Search> m_Results = new List<Domains.Search>();
        /// <summary>
        /// The setter replaces the list instead of editing it, so bindings see a new instance and
        /// the footer text is refreshed too.
        /// </summary>
        public List<Domains.Search> Results {
            get {
                return m_Results;
            }
            set {
                m_Results = value;
                RaisePropertyChanged(() => Results);
                RaisePropertyChanged(() => FooterText);
            }
        }
        private List<AnimalSearchContainer> m_ResultContainers = new List<AnimalSearchContainer>();
        public List<AnimalSearchContainer> ResultContainers {
            get {
                return m_ResultContainers;
            }
            set {
                m_ResultContainers = value;
                RaisePropertyChanged(() => ResultContainers);
                RaisePropertyChanged(() => FooterText);
            }
        }
        public string FooterText {
            get {
                // Footer is empty with no results, "all loaded" once paging ends, a progress text
                // when the server gave a total, and a plain count otherwise.
                var ResultCount = Results.Count;
                var Total = ProcessJob.Total;

                if (ResultCount == 0) {
                    return "";
                }

                if (!ProcessJob.HasMorePages) {
                    // Once all pages are in, the loaded count stands in for the total, so a total
                    // of zero from the server still reads right.
                    return GlobalTextSource.GetText("pagination_all_loaded").Replace("%total%", ResultCount.ToString());
                }

                if (Total > 0) {
                    return GlobalTextSource.GetText("pagination_progress").Replace("%total%", Total.ToString()).Replace("%count%", ResultCount.ToString());
                }

                return GlobalTextSource.GetText("pagination_count").Replace("%count%", ResultCount.ToString());
            }
        }

        public ICommand CloseSearchCommand {
            get {
                return new MvxCommand(() => CloseSearch());
            }
        }

        public ICommand DetailSearchCommand {
            get {
                return new MvxCommand<string>((query) => {
                    // The query is always stored; a new query then starts over from the first
                    // page.
                    if (string.IsNullOrEmpty(m_PreviousQuery) || m_PreviousQuery != query) {
                        m_PreviousQuery = query;
                    }

                    LoadData(true);
                });
            }
        }

        public ICommand SearchItemClickedCommand {
            get {
                return new MvxCommand<Domains.Search>(item => { ShowAnimal(item.ID); });
            }
        }


        public AnimalSearchViewModel(ISearchDataService dataService) {
            this.m_DataService = dataService;
        }

        public void Prepare(SearchCategoryViewModel.InitParameter parameter) {
            m_PreviousQuery = parameter.SearchQuery;
        }

        /// <summary>
        /// IgnoreCache clears the lists and resets the paging offset before loading, so results of
        /// an older query never mix with the new ones.
        /// </summary>
        public override void LoadData(bool IgnoreCache) {
            if (IgnoreCache) {
                Results = new List<Domains.Search>();
                ResultContainers = new List<AnimalSearchContainer>();
                ProcessJob.Reset();
            }
            // A null query means the search was closed or never set, so nothing is loaded.
            if (m_PreviousQuery == null) {
                return;
            }

            ProcessJob.InvokeLoadingBlock(IgnoreCache, DoDetailSearchAsync);
        }

        private async Task DoDetailSearchAsync() {
            EntityMeta<Meta, Domains.Search> results = await m_DataService.SearchAnimal(m_PreviousQuery, ProcessJob.Limit, ProcessJob.Offset);
            // Paging state is updated before the UI list, so the next Offset already counts this
            // page; a null response adds nothing and sets the total to 0.
            ProcessJob.ItemsAdded(results?.Items);
            ProcessJob.UpdateTotal(results?.MetaData?.Total ?? 0);

            InvokeOnMainThread(() => AddResults(results?.Items), true);
        }

        /// <summary>
        /// Builds new lists from the old ones plus the page, keeping results and containers
        /// index-aligned, and assigns them so the view is notified.
        /// </summary>
        private void AddResults(List<Domains.Search> NewResults) {
            if (NewResults == null) {
                return;
            }

            var _Results = new List<Domains.Search>();
            _Results.AddRange(Results);

            var _ResultContainers = new List<AnimalSearchContainer>();
            _ResultContainers.AddRange(ResultContainers);

            foreach (Domains.Search item in NewResults) {
                _Results.Add(item);

                var container = new AnimalSearchContainer(this, item);
                _ResultContainers.Add(container);
            }

            Results = _Results;
            ResultContainers = _ResultContainers;
        }

        public async void ShowAnimal(int id) {
            await NavigationService.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter {
                Animal_ID = id
            });
        }

        /// <summary>
        /// Clearing the query stops further LoadData calls from fetching until a new query is
        /// given.
        /// </summary>
        private void CloseSearch() {
            m_PreviousQuery = null;
            ProcessJob.Reset();
        }
    }
}

/*
 * Runs a paged member search. Prepare stores the query passed on from the quick search, and each
 * LoadData call asks ISearchDataService for the next page of members matching it. Paging state
 * lives in ProcessJob: its Limit and Offset feed the request, ItemsAdded and UpdateTotal record
 * each response, and Reset starts over. Results and ResultContainers grow together by whole-list
 * replacement, and each setter also re-raises FooterText. A tap on a row, through either the
 * container command or the list command, opens MemberViewModel for the hit's ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Echo.Entities;
using Joker.ViewModels;
using Quatetro.Domains;
using Quatetro.Services.Network.Search;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels.Search {
    /// <summary>
    /// Each row gets a command that calls back into its parent's ShowMember with the wrapped hit's
    /// ID.
    /// </summary>
    public class MemberSearchContainer : BaseContainer<MemberSearchViewModel, Domains.Search> {
        public MemberSearchContainer(MemberSearchViewModel Parent_ViewModel, Domains.Search baseSearch) : base(Parent_ViewModel, baseSearch) {
        }

        public ICommand ShowSearchedItemCommand {
            get {
                // A new command is built on every get.
                return new MvxCommand(() => { ParentViewModel.ShowMember(BaseEntity.ID); });
            }
        }
    }

    public class MemberSearchViewModel : BaseJobPaginatedViewModel, IMvxViewModel<SearchCategoryViewModel.InitParameter> {
        private readonly ISearchDataService m_DataService;
        /// <summary>
        /// Null means no active search, and LoadData then fetches nothing.
        /// </summary>
        private string m_PreviousQuery;

        private List<Domains.Search> m_Results = new List<Domains.Search>();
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
        private List<MemberSearchContainer> m_ResultContainers = new List<MemberSearchContainer>();
        public List<MemberSearchContainer> ResultContainers {
            get {
                return m_ResultContainers;
            }
            set {
                m_ResultContainers = value;
                RaisePropertyChanged(() => ResultContainers);
                RaisePropertyChanged(() => FooterText);
            }
        }
        /// <summary>
        /// Example: with 20 results, more pages left and a total of 57, the progress text shows 57
        /// and 20. With a total of 0 only the count text appears. Once paging ends, the loaded
        /// count fills %total%.
        /// </summary>
        public string FooterText {
            get {
                var ResultCount = Results.Count;
                var Total = ProcessJob.Total;

                if (ResultCount == 0) {
                    return "";
                }

                if (!ProcessJob.HasMorePages) {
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
                    // Either way m_PreviousQuery ends up equal to query, and LoadData(true) then
                    // clears the lists and restarts at the first page, even when the query is
                    // unchanged.
                    if (string.IsNullOrEmpty(m_PreviousQuery) || m_PreviousQuery != query) {
                        m_PreviousQuery = query;
                    }

                    LoadData(true);
                });
            }
        }

        public ICommand SearchItemClickedCommand {
            get {
                return new MvxCommand<Domains.Search>(item => { ShowMember(item.ID); });
            }
        }

        public MemberSearchViewModel(ISearchDataService dataService) {
            this.m_DataService = dataService;
        }

        public void Prepare(SearchCategoryViewModel.InitParameter parameter) {
            m_PreviousQuery = parameter.SearchQuery;
        }

        /// <summary>
        /// The lists are cleared and paging is reset before the query check, so an uncached load
        /// after CloseSearch still empties the view.
        /// </summary>
        public override void LoadData(bool IgnoreCache) {
            if (IgnoreCache) {
                Results = new List<Domains.Search>();
                ResultContainers = new List<MemberSearchContainer>();
                ProcessJob.Reset();
            }

            if (m_PreviousQuery == null) {
                return;
            }

            ProcessJob.InvokeLoadingBlock(IgnoreCache, DoDetailSearchAsync);
        }

        private async Task DoDetailSearchAsync() {
            EntityMeta<Meta, Domains.Search> results = await m_DataService.SearchMember(m_PreviousQuery, ProcessJob.Limit, ProcessJob.Offset);
            // Paging state is updated before the UI lists, so the next Offset already counts this
            // page; a null response adds nothing and records a total of 0.
            ProcessJob.ItemsAdded(results?.Items);
            ProcessJob.UpdateTotal(results?.MetaData?.Total ?? 0);

            // The lists are changed on the main thread because the setters raise binding
            // notifications.
            InvokeOnMainThread(() => AddResults(results?.Items), true);
        }

        /// <summary>
        /// Copies both lists and appends the page item by item, so index i in Results and in
        /// ResultContainers refers to the same hit; a null page changes nothing.
        /// </summary>
        private void AddResults(List<Domains.Search> NewResults) {
            if (NewResults == null) {
                return;
            }

            var _Results = new List<Domains.Search>();
            _Results.AddRange(Results);

            var _ResultContainers = new List<MemberSearchContainer>();
            _ResultContainers.AddRange(ResultContainers);

            foreach (Domains.Search item in NewResults) {
                _Results.Add(item);

                var container = new MemberSearchContainer(this, item);
                _ResultContainers.Add(container);
            }
            // Results is assigned first, so the first FooterText notification sees the new count
            // while ResultContainers is still the old list; after the next line both are aligned.
            Results = _Results;
            ResultContainers = _ResultContainers;
        }

        public async void ShowMember(int id) {
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter {
                Member_ID = id
            });
        }

        /// <summary>
        /// Only the query and paging are reset; the shown lists stay until a later LoadData(true).
        /// </summary>
        private void CloseSearch() {
            m_PreviousQuery = null;
            ProcessJob.Reset();
        }
    }
}

/*
 * Holds a search query passed in by navigation and exposes it as a bindable property. Prepare
 * copies the parameter's SearchQuery into it.
 */
using Joker.ViewModels;
using Quatetro.ViewModels.Common;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels.Search {
    public class SearchCategoryViewModel : BaseViewModel, IMvxViewModel<SearchCategoryViewModel.InitParameter> {
        /// <summary>
        /// AnimalSearchViewModel and MemberSearchViewModel also take this parameter type in their
        /// Prepare methods.
        /// </summary>
        public class InitParameter : IInitParameter {
            public string SearchQuery {
                get;
                set;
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
            }
        }


        public void Prepare(InitParameter parameter) {
            SearchQuery = parameter.SearchQuery;
        }
    }
}

/*
 * Loads one page of events from IEventDataService, wraps each event in an EventContainer that
 * points back to this view model, and exposes them as EventList. The request reads Limit and
 * Offset from ProcessJob, so resetting ProcessJob before the fetch makes an uncached load start
 * again from the first page. Choosing an event opens ResultViewModel for that event's ID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Quatetro.Domains;
using Quatetro.Services.Network.Event;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;

namespace Quatetro.ViewModels.Results {
    public class EventViewModel : BaseJobPaginatedViewModel {
        protected IEventDataService m_EventDataService;

        public ICommand ViewResultsCommand {
            get {
                // A new command is built on every get; it unwraps the container's BaseEntity
                // before navigating.
                return new MvxCommand<EventContainer>((EventContainer e) => ViewResults(e.BaseEntity));
            }
        }

        private List<EventContainer> m_EventList = new List<EventContainer>();
        public List<EventContainer> EventList {
            get {
                return m_EventList;                 
            }
            set {
                m_EventList = value;
                RaisePropertyChanged(() => EventList);
            }
        }

        public EventViewModel(IEventDataService EventDataService) {
            m_EventDataService = EventDataService;
        }

        public override void PaginateNext()
        {
        }

        public override async Task LoadDataAsync(bool IgnoreCache) {
            if (IgnoreCache) {
                ProcessJob.Reset();
            }

            var events = await m_EventDataService.GetCollection(ProcessJob.Limit, ProcessJob.Offset, IgnoreCache);
            // EventList is replaced with this page alone rather than appended to, and the setter
            // then raises the change for bindings.
            InvokeOnMainThread(() => EventList = events.Select(e => new EventContainer(this, e)).ToList(), true);
            // Paging state is updated after the list is set, so the next Offset counts the page
            // just shown.
            ProcessJob.ItemsAdded(EventList);
        }

        protected async void ViewResults(Domains.Event e) {
            // Only Source_ID is filled in the init parameter.
            await NavigationService.Navigate<ResultViewModel, ResultViewModel.InitParameter>(new ResultViewModel.InitParameter {
                Source_ID = e.ID
            });
        }
    }
}

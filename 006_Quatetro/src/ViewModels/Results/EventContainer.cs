/*
 * Wraps one Domains.Event together with its EventViewModel parent so that a list row can reach
 * both; the constructor passes the two straight to BaseContainer.
 */
using Quatetro.Domains;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;

namespace Quatetro.ViewModels.Results {
    public class EventContainer : BaseContainer<EventViewModel, Domains.Event> {

        public EventContainer(EventViewModel Parent_ViewModel, Domains.Event Base_Event) : base(Parent_ViewModel, Base_Event) {
        }
    }
}

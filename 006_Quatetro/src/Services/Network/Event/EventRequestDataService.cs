/*
 * Sends answers to open event requests through the OnlineDataService base, which is given no
 * repository. Each Accept method stores a path segment in TYPE_SEGMENT and then calls Update with
 * an Event that holds only the ID. UpdatePath later reads that segment to build
 * event/open/{id}/{segment}. DeleteRequest goes through Delete, whose path always ends in decline.
 */
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using System.Threading.Tasks;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Echo.Contracts;
using MvvmCross;
using Echo.Services.Network.Builder;

namespace Quatetro.Services.Network.Event
{
	public class EventRequestDataService : OnlineDataService<Domains.Event>, IEventRequestDataService
    {
        private const string BASE_URL = @"event/open";
        /// <summary>
        /// Shared between calls: an Accept method sets it and UpdatePath reads it, so it must be
        /// assigned before Update runs. Calling Update directly reuses the last value, or null on a
        /// new instance, which gives event/open/{id}/.
        /// </summary>
        private string TYPE_SEGMENT;

        public EventRequestDataService(IMvxJsonRestClient restClient, IRequestBuilderService builder) : base(restClient, builder)
        {
        }

        public Task<ChangeResult> AcceptParticipate(int Event_ID)
        {
            TYPE_SEGMENT = "participate";
            return Update(null, new Domains.Event(){ ID = Event_ID });
        }

        public Task<ChangeResult> AcceptTentative(int Event_ID)
        {
            TYPE_SEGMENT = "tentative";
            return Update(null, new Quatetro.Domains.Event(){ ID = Event_ID });
        }

        public Task<ChangeResult> AcceptVisit(int Event_ID)
        {
            TYPE_SEGMENT = "accept";
            return Update(null, new Quatetro.Domains.Event(){ ID = Event_ID });
        }

        public Task<ChangeResult> DeleteRequest(int Event_ID)
        {
            return Delete(null, new Quatetro.Domains.Event(){ ID = Event_ID });
        }

        public Task<ChangeResult> Update(object RequestData, Domains.Event EntityData)
        {
            return base.Change(new UpdateItemOnline<Domains.Event>(this, RequestData, EntityData), false, true);
        }

        public string UpdatePath(int id)
        {
            // Example: id 42 after AcceptTentative gives event/open/42/tentative.
            return string.Format("{0}/{1}/{2}", BASE_URL, id, TYPE_SEGMENT);
        }

        public Task<ChangeResult> Delete(object RequestData, Domains.Event EntityData)
        {
            return base.Change(new DeleteItemOnline<Domains.Event>(this, null, EntityData), false, false);
        }

        public string DeletePath(int id)
        {
            return string.Format("{0}/{1}/decline", BASE_URL, id);
        }
    }
}

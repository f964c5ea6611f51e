/*
 * Supplies Event data through the DataService base, which caches results for one day as set in the
 * constructor. Get and GetCollection build Event objects with fixed field values on a worker task
 * and return them without a request or a repository lookup. ResourcePath and the two
 * CollectionPath overloads build relative request paths under the events segment. The nested query
 * classes bind an ID, or a limit and offset pair, to the service passed in as the capability.
 */
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using MvvmCross;
using Echo.Services.Network.Builder;

namespace Quatetro.Services.Network.Event
{
    public class EventDataService : DataService<Domains.Event>, IEventDataService
    {
        /// <summary>
        /// Item query that carries the ID to look up; everything else comes from QueryItem_ByID.
        /// </summary>
        public class QueryEvent_ByID : QueryItem_ByID<Domains.Event>
        {
            public QueryEvent_ByID(IRequestable CapabilityType, int NeededID) : base(CapabilityType, NeededID)
            {
            }
        }

        /// <summary>
        /// Paged collection query for events; limit and offset are handed straight to the base
        /// class.
        /// </summary>
        public class QueryCollection_Paginatable_Meta_Event : QueryCollection_Meta_Paginable<Domains.Event>
        {
            public QueryCollection_Paginatable_Meta_Event(IPaginatable CapabilityType, int limit, int offset) : base(CapabilityType, limit, offset)
            {
            }
        }

        private const string BASE_URL = @"events";

        /// <summary>
        /// The returned Event has the same values whatever id and IgnoreCache are.
        /// </summary>
        public Task<Domains.Event> Get(int id, Boolean IgnoreCache)
        {
            return Task.Factory.StartNew(() => new Domains.Event(){
                    ID = 123456,
                    Name = "78. Deutsche Meisterschaft IPO (BK Deutsche Meisterschaft)",
                    Participants = 38,
                    Class = "IPO",
                    Location = "Bad Zwischenahn",
                    StartsAt = 1429315200,
                    FinishesAt = 1429660800
            });
        }

        public string ResourcePath(int id)
        {
            return string.Format("{0}/{1}", BASE_URL, id);
        }

        public string CollectionPath(int limit, int offset)
        {
            // Example: limit 20 and offset 40 give events?limit=20&offset=40.
            return string.Format("{0}?limit={1}&offset={2}", BASE_URL, limit, offset);
        }

        public string CollectionPath()
        {
            return BASE_URL;
        }

        public EventDataService(IMvxJsonRestClient restClient, IEventRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_DAY;
        }

        public Task<List<Domains.Event>> GetCollection(int limit, int offset, bool IgnoreCache)
        {
            // Builds a two-item list; limit, offset and IgnoreCache do not change it.
            return Task.Factory.StartNew(() => new List<Domains.Event>(){
                new Domains.Event(){
                    ID = 123456,
                    Name = "78. Deutsche Meisterschaft IPO (BK Deutsche Meisterschaft)",
                    Participants = 38,
                    Class = "IPO",
                    Location = "Bad Zwischenahn",
                    StartsAt = 1429315200,
                    FinishesAt = 1429660800
                },
                new Domains.Event(){
                    ID = 123457,
                    Name = "Agility 2015 (B.A.C.K. Agility)",
                    Participants = 4120,
                    Class = "Agility",
                    Location = "Rieden/Kreuth",
                    StartsAt = 1420156800,
                    FinishesAt = 1420329600
                }
            });
        }
    }
}

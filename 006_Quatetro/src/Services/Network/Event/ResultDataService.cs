/*
 * Serves event results through the PagedMeta_DataService base, which pairs each page of Result
 * items with Meta paging data and caches for one day. Single results go through Get with a
 * QueryResult_ByID. Pages go through GetCollection with a query that carries the service's
 * ImageDim and the parent ID held in the base. GenerateCollectionPath turns an event ID and paging
 * values into the request path. The explicit interface GetCollection that takes only a parent ID
 * builds a fixed page of six results on a worker task instead of sending a query.
 */
using Quatetro.Domains;
using Quatetro.Services.Repository;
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
using Quatetro.Services.Network.CommonChilds;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Event
{
    public class ResultDataService : PagedMeta_DataService<Domains.Result, Meta>, IResultDataService
    {
        public class QueryResult_ByID : QueryItem_ByID<Domains.Result>
        {
            public QueryResult_ByID(IRequestable CapabilityType, int NeededID) : base(CapabilityType, NeededID)
            {
            }
        }

        private const string BASE_URL = @"results";
        public async Task<Domains.Result> Get(int id, Boolean IgnoreCache)
        {
            return await base.Get(new QueryResult_ByID(this, id), IgnoreCache, false);
        }

        public string ResourcePath(int id)
        {
            return string.Format("{0}/{1}", BASE_URL, id);
        }

        public ResultDataService(IMvxJsonRestClient restClient, IResultRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_DAY;
        }

        /// <summary>
        /// The dim value comes from the service's ImageDim, not from the DimType argument. Example:
        /// event 7 with limit 20 and offset 40 gives
        /// events/7/results?limit=20&amp;offset=40&amp;dim= followed by the name of ImageDim.
        /// </summary>
        public override string GenerateCollectionPath(int Parent_Data_ID, int limit, int offset, ImageDimension.DIM_Types DimType)
        {
            return string.Format("events/{0}/results?limit={1}&offset={2}&dim={3}",
                Parent_Data_ID,
                limit,
                offset,
                ImageDimension.Get_DimType_Name(base.ImageDim));
        }

        public override Task<Echo.Entities.EntityMeta<Meta, Domains.Result>> GetCollection(int limit, int offset, bool IgnoreCache)
        {
            // The parent ID the base currently holds in m_Parent_Data_ID is used as the event ID
            // for the query.
            return base.GetCollection<Meta>(
                 new QueryCollection_Result_Paginatable_Event(this, base.ImageDim, base.m_Parent_Data_ID, limit, offset),
                 IgnoreCache,
                 false);
        }

        Task<EntityMeta<Meta, Result>> IPagedMeta_DataService<Result, Meta>.GetCollection(int Parent_Data_ID, bool IgnoreCache)
        {
            // Meta reports From 1, To 6 and Total 6, matching the six items listed; Parent_Data_ID
            // and IgnoreCache do not affect the result.
            return Task.Factory.StartNew(() => {
                var lstItems = new List<Domains.Result>(){
                    new Domains.Result(){Rank = 1, AnimalName = "Walter von der Vogelweide", UserName = "Jonas Muster", A = 100, B= 122, C = 100, Total = 295, Note = "krank"},
                    new Domains.Result(){Rank = 2, AnimalName = "Wild Iris Basra", UserName = "Lena Beispiel", A = 100, B= 122, C = 100, Total = 295, Note = "krank"},
                    new Domains.Result(){Rank = 3, AnimalName = "Da'Eder von der Brunnenstadt", UserName = "Max Probe", A = 100, B= 122, C = 100, Total = 295, Note = "krank"},
                    new Domains.Result(){Rank = 333, AnimalName = "Xena Senna di Silva", UserName = "Clara Testfrau", A = 100, B= 122, C = 100, Total = 295, Note = "krank"},
                    new Domains.Result(){Rank = 334, AnimalName = "Xanuk vom grauen Star", UserName = "Paul Vorlage", A = 100, B= 122, C = 100, Total = 295, Note = "krank"},
                    new Domains.Result(){Rank = 335, AnimalName = "Quardes von der Staatsmacht", UserName = "Eva Demoname", A = 100, B= 122, C = 100, Total = 295, Note = "krank"},
                };

                return new EntityMeta<Meta, Result>(){
                    MetaData = new Meta(){ From = 1, To = 6, Total = 6 },
                    Items = lstItems
                };
            });
        }
    }
}

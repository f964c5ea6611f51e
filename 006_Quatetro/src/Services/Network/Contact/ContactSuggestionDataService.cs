/*
 * Loads suggested contacts under "contacts/suggestion" as pages with metadata. The public
 * GetCollection(bool) asks the IPaginatable_Meta_AsTask implementation for the first 20 items.
 * That implementation sends a QueryCollection_Meta_Paginatable_Contact tagged ContactSuggestion,
 * which reads repository pages filtered by that type and stamps the type on saved items. Paged
 * request paths come from IPaginatable.CollectionPath. The cache lifetime is one month.
 */
using System.Collections.Generic;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.QueryData;
using Echo.Utils;
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Quatetro.Utils;
using Newtonsoft.Json;

using System.Threading.Tasks;
using Echo.Services.Network.Builder;

namespace Quatetro.Services.Network.Contact
{
    public class ContactSuggestionDataService : DataService<Domains.Contact>, IContactSuggestionDataService
    {
        private const string BASE_URL = "contacts/suggestion";


        public ImageDimension.DIM_Types ImageDim { get; set; }



        public ContactSuggestionDataService(IMvxJsonRestClient restClient, IContactRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = CacheDurations.CONTENT_DATA_LIFETIME_1MONTH;

            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }


        public void Invalidate_LocalRepository()
        {
            m_Repository.Clear();
        }








        #region pagenated






        /// <summary>
        /// Hides the inherited GetCollection(bool) with `new`, so a call through a base-class
        /// reference does not reach it. It only ever returns the first page (limit 20, offset 0),
        /// and returns null when no wrapper comes back.
        /// </summary>
        public async new Task<List<Domains.Contact>> GetCollection(
            bool                            IgnoreCache
        )
        {
            var wrapper     =   await (this as IPaginatable_Meta_AsTask<Domains.Contact, Meta>).GetCollection(
                limit:20,
                offset:0,
                IgnoreCache
            );

            return wrapper?.Items;
        }




        Task<EntityMeta<Meta, Domains.Contact>> IPaginatable_Meta_AsTask<Domains.Contact, Meta>.GetCollection(
            int                             limit,
            int                             offset,
            bool                            IgnoreCache
        )
        {
            // GetCollection<Meta> returns a wrapper holding both the page's items and its
            // metadata.
            return GetCollection<Meta>(
                new QueryCollection_Meta_Paginatable_Contact(this, Domains.Contact.ContactTypes.ContactSuggestion, limit, offset),
                IgnoreCache
            );
        }








        #endregion








        #region collectable







        string ICollectable.CollectionPath()
        {
            return BASE_URL + "?dim=" + ImageDimension.Get_DimType_Name(ImageDim);
        }




        string IPaginatable.CollectionPath(int limit, int offset)
        {
            // For limit 20 and offset 0 this gives "contacts/suggestion?limit=20&offset=0&dim="
            // plus the ImageDim name.
            return $@"{BASE_URL}?limit={limit}&offset={offset}&dim=" + ImageDimension.Get_DimType_Name(ImageDim);
        }






        #endregion


        /// <summary>
        /// Removes the entry locally only; no request is sent.
        /// </summary>
        public void Delete_InCache(Domains.Contact EntityData)
        {
            m_Repository.Delete(EntityData);
        }


        
        bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
    }
}

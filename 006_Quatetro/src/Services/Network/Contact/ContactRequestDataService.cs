/*
 * Handles incoming contact requests under "contacts/open". GetCollection lists them through a
 * QueryCollection_Contact tagged ContactRequest, so items are read from and saved to the
 * repository with that type, with a one-hour cache lifetime. AcceptRequest and DeleteRequest build
 * a Contact stub that carries only the ID. They send an update or a delete to
 * "contacts/open/{id}". Invalidate_LocalRepository and Delete_InCache touch only the injected
 * contact repository and send no request.
 */
using System.Collections.Generic;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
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
    public class ContactRequestDataService : DataService<Domains.Contact>, IContactRequestDataService
    {
        private const string BASE_URL = "contacts/open";


        public ImageDimension.DIM_Types ImageDim { get; set; }



        public ContactRequestDataService(IMvxJsonRestClient restClient, IContactRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = CacheDurations.CONTENT_DATA_LIFETIME_1HOUR;

            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }


        /// <summary>
        /// Clear takes no contact-type filter, so it wipes the whole injected repository, not just
        /// ContactRequest entries.
        /// </summary>
        public void Invalidate_LocalRepository()
        {
            m_Repository.Clear();
        }








        #region collectable






        // <GetCollection>
        string ICollectable.CollectionPath()
        {
            // Gives "contacts/open?dim=" followed by the name of the current ImageDim.
            return BASE_URL + "?dim=" + ImageDimension.Get_DimType_Name(ImageDim);
        }

        public Task<List<Domains.Contact>> GetCollection(
            bool IgnoreCache
        )
        {

            // Repository use is left at the query's default of true, so this list can be answered
            // from and stored into the local repository.
            return GetCollection(new QueryCollection_Contact(this, Domains.Contact.ContactTypes.ContactRequest), IgnoreCache);
        }
        // </GetCollection>





        #endregion







        #region updateable




        // <UpdatePath>
        string IUpdateable.UpdatePath(int id)
        {
            // For id 42 this gives "contacts/open/42".
            return $@"{BASE_URL}/{id}";
        }
        // </UpdatePath>

        // <Update>
        public Task<ChangeResult> Update(object RequestData, Domains.Contact EntityData)
        {
            
            // Update and Delete differ only in the last Change argument: true here, false in
            // Delete.
            return Change(
                    new UpdateItem<Domains.Contact>(this, RequestData, EntityData),

                    false,
                    true
                );
        }
        // </Update>












        public Task<ChangeResult> AcceptRequest(int Contact_ID)
        {
            // No request body is sent; the stub's ID only fills the update path.
            return Update(
                null,
                new Domains.Contact()
                {
                    ID      =   Contact_ID
                });
        }



        #endregion






        #region deletable





        // <DeletePath>
        string IDeletable.DeletePath(int id)
        {
            return $@"{BASE_URL}/{id}";
        }
        // </DeletePath>

        // <Delete>
        public Task<ChangeResult> Delete(object RequestData, Domains.Contact EntityData)
        {
            // The RequestData argument is not passed on; the DeleteItem always gets null as its
            // request data.
            return Change(
                    new DeleteItem<Domains.Contact>(this, null, EntityData),

                    false,
                    false
                );
        }
        // </Delete>







        public Task<ChangeResult> DeleteRequest(int Contact_ID)
        {
            // Same stub pattern as AcceptRequest, this time for the delete path
            // "contacts/open/{id}".
            return Delete(
                null,
                new Domains.Contact()
                {
                    ID      =   Contact_ID
                });
        }

        /// <summary>
        /// Removes the entry locally only; no request is sent.
        /// </summary>
        public void Delete_InCache(Domains.Contact EntityData)
        {
            m_Repository.Delete(EntityData);
        }






        #endregion

        
        bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
    }
}

/*
 * Manages the user's normal contacts under "contacts". It covers paged reads, a full import in
 * chunks, syncing from "contacts/diff", sending a contact request as an update, and deleting a
 * contact. Every path method builds on m_BaseUrl, which GetDiff switches to "contacts/diff" only
 * for the span of its own request. Reads that use the repository go through
 * QueryCollection_Meta_Paginatable_Contact, which stamps NormalContact on stored items. GetDiff
 * writes its changes into the repository by hand. The cache lifetime is one month.
 */
using System.Collections.Generic;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Utils;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Newtonsoft.Json;

using System.Threading.Tasks;
using Quatetro.Utils;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using System;

namespace Quatetro.Services.Network.Contact
{
    public class NormalContactDataService : DataService<Domains.Contact>, INormalContactDataService
    {
        /// <summary>
        /// Not const because GetDiff swaps it temporarily; all collection, update and delete paths
        /// read it.
        /// </summary>
        private string m_BaseUrl        =   "contacts";


        public ImageDimension.DIM_Types ImageDim { get; set; }



        public NormalContactDataService(IMvxJsonRestClient restClient, IContactRepositoryService repository, IRequestBuilderService builder) : base(restClient, repository, builder)
        {
            CacheDuration = CacheDurations.CONTENT_DATA_LIFETIME_1MONTH;

            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }


        public void Invalidate_LocalRepository()
        {
            m_Repository.Clear();
        }







        #region "syncable"





        /// <summary>
        /// Fetches the server's list of changes, applies each one to the local repository, and
        /// returns the full list, including entries of change types it does not apply.
        /// </summary>
        public async Task<List<Domains.Contact>> GetDiff()
        {
            // Set before the request because ICollectable.CollectionPath reads m_BaseUrl while the
            // request is built, giving "contacts/diff?dim=..." here.
            m_BaseUrl      =   "contacts/diff";
            // Repository use is off and the cache is bypassed. Find returns an empty list and
            // SaveDataInRepository does nothing, so the repository changes only through the switch
            // below.
            var changes         =   await GetCollection(
                new QueryCollection_Contact(this, Domains.Contact.ContactTypes.NormalContact, false),
                IgnoreCache:true
            );
            // Restores the normal base once the diff request has completed, so later paths use
            // "contacts" again.
            m_BaseUrl      =   "contacts";

            foreach (var change in changes)
            {
                // Added entries are stored or overwritten, and Deleted entries are removed. Any
                // other change type is left untouched in the repository.
                switch (change.ChangeType)
                {
                    case    Domains.Contact.ChangeTypes.Added:
                    {
                        // The query skipped saving, which is where the type would normally be
                        // stamped, so it is set here before the insert.
                        change.ContactType      =   Domains.Contact.ContactTypes.NormalContact;

                        m_Repository.InsertOrReplace(change);
                        break;
                    }

                    case    Domains.Contact.ChangeTypes.Deleted:
                    {
                        m_Repository.Delete(change);
                        break;
                    }
                }
            }

            return changes;
        }








        /// <summary>
        /// Method fetches all contacts from an api provider.
        /// It can be time-consuming so this method uses chunking.
        /// 
        /// Params:
        /// {bool IgnoreCache}  :   Detemrines use of cached data
        /// {int chunk_size}    :   Size of each chunk to process atomically
        /// {void callback}     :   A callback to report progression
        /// </summary>
        public async Task<List<Domains.Contact>> GetAllChunked(
            bool                            IgnoreCache,
            int                             chunk_size,
            System.Action<float>            callback        =   null
        )
        {
            // The flag stays false for the whole import and becomes true only after the loop ends.
            // If a request throws, it remains false.
            Settings.HasImportedContacts         =   false;

            var contact_data            =   new List<Domains.Contact>();
            var has_data                =   true;
            var offset                  =   0;
            // Stops on a null wrapper or an empty page. Offset grows by the items actually
            // received. With chunk_size 50 and pages of 50, 50, 12 and 0, the offsets are 0, 50,
            // 100 and 112, and four requests are made.
            while (has_data)
            {
                var wrapper             =   await GetCollection<Meta>(
                    new QueryCollection_Meta_Paginatable_Contact(this, Domains.Contact.ContactTypes.NormalContact, chunk_size, offset),
                    IgnoreCache
                );

                if(
                    wrapper == null
                ||  wrapper.Items.Count == 0
                )
                {
                    has_data         =   false;
                }
                else
                {
                    offset          +=   wrapper.Items.Count;
                    contact_data.AddRange(wrapper.Items);

                    

                    // Total comes from the page metadata, or else from the repository count. At
                    // 100 items of a total of 250, progress is 0.4. With a total of 0, the float
                    // division gives Infinity instead of throwing.
                    var total       =   wrapper.MetaData?.Total ?? m_Repository.Count;
                    var progress    =   ( float)contact_data.Count / total;
                    callback?.Invoke(progress);
                }
            }


            Settings.HasImportedContacts     =   true;

            return contact_data;
        }







        #endregion








        #region pagenated



        /// <summary>
        /// Returns just the items of one page, or null when no wrapper comes back; the metadata is
        /// dropped.
        /// </summary>
        public async Task<List<Domains.Contact>> GetCollection(
            int                             limit,
            int                             offset,
            bool                            IgnoreCache
        )
        {
            var wrapper     =   await GetCollection<Meta>(
                new QueryCollection_Meta_Paginatable_Contact(this, Domains.Contact.ContactTypes.NormalContact, limit, offset),
                IgnoreCache
            );

            return wrapper?.Items;
        }




        /// <summary>
        /// Takes limit and offset from the job and reports the received items and the server total
        /// back to it. ItemsAdded gets null on a failed fetch. UpdateTotal gets the default value
        /// when metadata is missing.
        /// </summary>
        public async Task<List<Domains.Contact>> GetCollection(
            ProcessingJobPaginated          ProcessJob,
            bool                            IgnoreCache
        )
        {
            var wrapper     =   await GetCollection<Meta>(
                new QueryCollection_Meta_Paginatable_Contact(this, Domains.Contact.ContactTypes.NormalContact, ProcessJob.Limit, ProcessJob.Offset),
                IgnoreCache
            );

            ProcessJob.ItemsAdded(wrapper?.Items);
            ProcessJob.UpdateTotal(wrapper?.MetaData?.Total ?? default);

            return wrapper?.Items;
        }








        #endregion







        #region collectable






        // <GetCollection>
        string ICollectable.CollectionPath()
        {
            // Builds on m_BaseUrl, so during GetDiff this gives "contacts/diff?dim=..." instead of
            // "contacts?dim=...".
            return m_BaseUrl + "?dim=" + Quatetro.Utils.ImageDimension.Get_DimType_Name(ImageDim);
        }
        // </GetCollection>







        string IPaginatable.CollectionPath(int limit, int offset)
        {
            // For limit 20 and offset 40 this gives "contacts?limit=20&offset=40&dim=" plus the
            // ImageDim name.
            return $@"{m_BaseUrl}?limit={limit}&offset={offset}&dim=" + Quatetro.Utils.ImageDimension.Get_DimType_Name(ImageDim);
        }






        #endregion







        #region updateable




        // <UpdatePath>
        string IUpdateable.UpdatePath(int id)
        {
            // For id 42 this gives "contacts/42".
            return $@"{m_BaseUrl}/{id}";
        }
        // </UpdatePath>

        public Task<ChangeResult> Update(object RequestData, Domains.Contact EntityData)
        {
            
            return Change(
                    new UpdateItem<Domains.Contact>(this, RequestData, EntityData),

					false,
					true
                );
        }





        /// <summary>
        /// Sends an update with no body to "contacts/{id}", using a stub Contact that carries only
        /// the ID.
        /// </summary>
        public Task<ChangeResult> SendContactRequest(int Contact_ID)
        {
            return Update(
                null,
                new Domains.Contact()
                {
                    ID      =   Contact_ID
                });
        }




        #endregion






        #region deletable




        // <Delete>
        public Task<ChangeResult> Delete(object RequestData, Domains.Contact EntityData)
        {
            // RequestData is not passed on, and the last Change argument is true here, while
            // ContactRequestDataService.Delete passes false.
            return Change(
                    new DeleteItem<Domains.Contact>(this, null, EntityData),

                    false,
                    true
                );
        }
        // </Delete>





        string IDeletable.DeletePath(int id)
        {
            return $@"{m_BaseUrl}/{id}";
        }




        /// <summary>
        /// Same stub pattern as SendContactRequest, for the delete path "contacts/{id}".
        /// </summary>
        public Task<ChangeResult> DeleteContact(int Contact_ID)
        {
            return Delete(
                null,
                new Domains.Contact()
                {
                    ID      =   Contact_ID
                });
        }





        #endregion



		bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
	}
}

/*
 * Query objects that keep contact types apart in the contact store. QueryCollection_Contact reads
 * all contacts of one type straight from the LiteDB collection. It stamps that type on every item
 * before saving. When repository use is off, its Find returns an empty list and its save does
 * nothing. QueryCollection_Meta_Paginatable_Contact does the same for paged metadata queries,
 * reading one page through the paginable repository filtered by type. Both throw if the repository
 * given is not a contact repository. QueryCollection_ContactSearch only disables the repository
 * and stores a query string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Echo;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Services.Repository;

namespace Quatetro.Services.Network.Contact
{

    public class QueryCollection_Contact : QueryCollection<Domains.Contact>
    {
        /// <summary>
        /// Contact type used both as the read filter and as the stamp on saved items.
        /// </summary>
        Domains.Contact.ContactTypes    m_Use_Contact_Type;

        /// <summary>
        /// Kept alongside UseRepository so that Find and SaveDataInRepository can skip their work
        /// even when called directly.
        /// </summary>
        bool                            m_Should_Use_Repository;


        public QueryCollection_Contact(
            ICollectable                    CapabilityType,
            Domains.Contact.ContactTypes    Use_Contact_Type,
            bool                            Should_Use_Repository = true
        ) : base(CapabilityType)
        {
            m_Use_Contact_Type          =   Use_Contact_Type;
            m_Should_Use_Repository     =   Should_Use_Repository;
            // Without the repository the data service hands on what the server sent.
            UseRepository               =   Should_Use_Repository;
        }



        public override List<Domains.Contact> Find(IRepositoryService<Domains.Contact> Repository)
        {
            // Checked before the type check, so with repository use off, any repository is
            // accepted and an empty list comes back.
            if (m_Should_Use_Repository == false)
                return new List<Domains.Contact>();

            // Type check only; the read itself goes straight to the LiteDB collection through
            // DBHelper, not through Repository, on the stored value of the type.
            if ((Repository is IContactRepositoryService) == false)
                throw new Exception("Contact RepositoryService needed");
            
            // Cast to int once, outside the filter. A type whose enum value is 2 matches rows
            // whose ContactType_Value is 2.
            var contactType =   (int)m_Use_Contact_Type;
            return DBHelper
                .Connection
                .GetCollection<Domains.Contact>()
                .Find(x => x.ContactType_Value == contactType)
                .ToList();
        }

        bool filter(Domains.Contact c)
        {
            return c.ContactType == m_Use_Contact_Type;
        }



        

        public override void SaveDataInRepository
        (
            IRepositoryService<Domains.Contact> Repository, List<Domains.Contact> data
        )
        {
            if (m_Should_Use_Repository == false)
                return;
                
            // The stamp makes later Finds for this type match these items. A null list is passed
            // on to the base unchanged.
            if (data != null)
            {
                foreach (var contact in data)
                {
                    contact.ContactType     =   m_Use_Contact_Type;
                }
            }

            base.SaveDataInRepository(Repository, data);
        }
    }









    /// <summary>
    /// Turns off repository use and keeps the search text; it overrides neither Find nor saving.
    /// </summary>
    public class QueryCollection_ContactSearch : QueryCollection<Domains.Contact>
    {
        string                              m_Query;


        public QueryCollection_ContactSearch(
            ICollectable                    CapabilityType,
            string                          query
        ) : base(CapabilityType)
        {
            UseRepository       =   false;

            m_Query             =   query;
        }


        
    }













    public class QueryCollection_Meta_Paginatable_Contact : QueryCollection_Meta_Paginable<Domains.Contact>
    {
        Domains.Contact.ContactTypes    m_Use_Contact_Type;

        public QueryCollection_Meta_Paginatable_Contact(
            IPaginatable_Meta               CapabilityType,
            Quatetro.Domains.Contact.ContactTypes Use_Contact_Type,
            int                             limit,
            int                             offset
        ) : base(CapabilityType, limit, offset)
        {
            this.m_Use_Contact_Type      =   Use_Contact_Type;
        }



        public override List<Quatetro.Domains.Contact> Find(IRepositoryService<Quatetro.Domains.Contact> Repository)
        {
            // There is no repository-use flag here, so a non-contact repository always throws.
            if ((Repository is Quatetro.Services.Repository.IContactRepositoryService) == false)
                throw new Exception("Contact RepositoryService needed");

            // Limit and Offset are the values given to the constructor. If the contact repository
            // does not implement IPaginableRepositoryService, the cast yields null and the call
            // throws NullReferenceException.
            return (Repository as IPaginableRepositoryService<Quatetro.Domains.Contact>)
                .Paginate(
                    Limit,
                    Offset,
                    x => x.ContactType == m_Use_Contact_Type
                );
        }


        
        

        public override void SaveDataInRepository(IRepositoryService<Domains.Contact> Repository, List<Domains.Contact> data)
        {
            // Unlike QueryCollection_Contact, saving is never skipped; each non-null list is
            // stamped with the type and then stored by the base.
            if (data != null)
            {
                foreach (var contact in data)
                {
                    contact.ContactType     =   m_Use_Contact_Type;
                }
            }

            base.SaveDataInRepository(Repository, data);
        }
    }
}

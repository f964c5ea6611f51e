/*
 * Supplies the settings the Echo data layer reads: a null password, disabled locking, full log
 * level, a logger routed to MvvmCross, and the path of a database file that it creates when
 * absent. InitCollections registers each domain type's LiteDB mapping on the global BsonMapper.
 * Each mapping sets the type's id, leaves computed or navigation properties out of storage, and
 * marks which properties are saved as references. It then asks the shared Connection for an index
 * on that type's ID, so these mappings exist only after InitCollections has run.
 */
using static Echo.DBHelper;
using Echo.Services;
using Quatetro.Domains;
using Quatetro.Utils;
using MvvmCross.Logging;
using System;
using System.IO;

namespace Quatetro.Services
{
    /// <summary>
    /// Service storage.
    /// </summary>
    public class StorageService : IStorageService
    {
        public StorageService()
        {
        }

        /// <summary>Gets the password.</summary>
        public string Password
        {
            // Always null, so any code reading this property receives no password.
            get { return null; }
        }

        /// <summary>Gets the lock mode.</summary>
        public DBLockMode LockMode
        {
            // Constant, so no caller can turn locking on through this service.
            get { return DBLockMode.Disabled; }
        }

        /// <summary>Gets the logger.</summary>
        /// <value>The logger.</value>
        public Action<string> Logging
        {
            get
            {
                // The logger is resolved from the MvvmCross container on every message, not when
                // the delegate is built, so the delegate may be fetched early as long as it is
                // invoked only after IMvxLog is registered.
                return (message) => MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Debug(message);
            }
        }

       /// <summary>Gets the log level.</summary>
        /// <value>The log level.</value>
        public DBLogLevel LogLevel
        {
            get { return DBLogLevel.Full; }
        }


        /// <summary>Gets the database file.</summary>
        /// <returns>The database file.</returns>
        public string GetDatabaseFile()
        {
            // The file lives in the per-user documents folder; renaming "QuatetroDB.db" starts the
            // app on a new, empty database.
            var databaseFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "QuatetroDB.db");
            // A missing file is created empty so the returned path names an existing file; an
            // existing file, even a zero-length one, is left untouched.
            if (!File.Exists(databaseFile))
            {
                // File.Create returns an open FileStream; disposing it at once releases the handle
                // so the database can open the file afterwards.
                File.Create(databaseFile).Dispose();
            }
            return databaseFile;
        }

        /// <summary>Initializes the collections.</summary>
        public void InitCollections()
        {
            // Mappings go on LiteDB's process-wide global mapper, so they affect every database
            // that uses it, not only this service.
            var BsonMapper = LiteDB.BsonMapper.Global;

            // The pattern repeats for each type: Id makes ID the document key, with autoId filling
            // it on insert while it holds its default value. Ignore keeps a property out of stored
            // documents, so it reads back as its default. DbRef stores only a pointer to a
            // document kept in the referenced type's own collection.
            BsonMapper.Entity<Album>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.Create_Date_Formatted)
                .Ignore(e => e.Images);
            // The false argument is the unique flag, so no uniqueness is requested here; LiteDB
            // creates the index only when it is missing, so repeated calls leave existing indexes
            // as they are.
            Connection.GetCollection<Album>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<MemberResult>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.Member);
            Connection.GetCollection<MemberResult>().EnsureIndex(e => e.ID, false);

            // Albums and Results are written as references, so saving a Member does not store the
            // referenced documents; they need their own inserts, and a read fills them in only
            // when the query includes those references.
            BsonMapper.Entity<Member>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.AccountType)
                .Ignore(e => e.Address_Formatted)
                .Ignore(e => e.Address_AsArray)
                .Ignore(e => e.Register_Date_Formatted)
                .Ignore(e => e.GenderType)
                .Ignore(e => e.Birthday_Formatted)
                .Ignore(e => e.Relationship)
                .Ignore(e => e.InContact)
                .Ignore(e => e.Animals)
                .DbRef(e => e.Albums)
                .DbRef(e => e.Results);
            Connection.GetCollection<Member>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<Image>()
               .Id(e => e.ID, autoId: true)
               .Ignore(e => e.ImageRefType)
               .Ignore(e => e.ImageDim);
            Connection.GetCollection<Image>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<Video>()
               .Id(e => e.ID, autoId: true)
               .Ignore(e => e.RefType)
               .Ignore(e => e.UniqueHash);
            Connection.GetCollection<Video>().EnsureIndex(e => e.ID, false);

            // Owners, Breeders, Images and Videos become references, while Father, Mother, Breeds
            // and Results are dropped entirely, so an upsert of an Animal writes only the Animal
            // document and its reference pointers.
            BsonMapper.Entity<Animal>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.GenderType)
                .Ignore(e => e.Birthday_Formatted)
                .Ignore(e => e.Deathday_Formatted)
                .Ignore(e => e.Father)
                .Ignore(e => e.Mother)
                .Ignore(e => e.Breeds)
                .Ignore(e => e.Results)
                .DbRef(e => e.Owners)
                .DbRef(e => e.Breeders)
                .DbRef(e => e.Images)
                .DbRef(e => e.Videos);
            Connection.GetCollection<Animal>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<AppVersion>()
                .Id(e => e.ID, autoId: true);
            Connection.GetCollection<AppVersion>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<BirthdayCreator>()
                .Id(e => e.ID, autoId: true);
            Connection.GetCollection<BirthdayCreator>().EnsureIndex(e => e.ID, false);
            
            // Creator is stored as a reference, so the creator document must be saved separately;
            // both formatted date properties are left out.
            BsonMapper.Entity<Birthday>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.Create_Date_Formatted)
                .Ignore(e => e.Birthday_Date_Formatted)
                .DbRef(e => e.Creator);
            Connection.GetCollection<Birthday>().EnsureIndex(e => e.ID, false);
           
            // Breeder, Father and Mother are dropped rather than referenced, so they are absent
            // whenever a Breed is read back; BreedPlanning below follows the same rule.
            BsonMapper.Entity<Breed>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.Matingday_Formatted)
                .Ignore(e => e.Litterday_Formatted)
                .Ignore(e => e.Address_Formatted)
                .Ignore(e => e.Address_AsArray)
                .Ignore(e => e.Geolocation)
                .Ignore(e => e.Breeder)
                .Ignore(e => e.Father)
                .Ignore(e => e.Mother);
            Connection.GetCollection<Breed>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<BreedPlanning>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.Address_Formatted)
                .Ignore(e => e.Address_AsArray)
                .Ignore(e => e.Geolocation)
                .Ignore(e => e.Breeder)
                .Ignore(e => e.Father)
                .Ignore(e => e.Mother);
            Connection.GetCollection<BreedPlanning>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<Contact>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.ContactType)
                .Ignore(e => e.AccountType)
                .Ignore(e => e.ChangeType)
                .Ignore(e => e.ChangeType_Value);
            Connection.GetCollection<Contact>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<Event>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.StartsAt_Formatted)
                .Ignore(e => e.FinishesAt_Formatted)
                .Ignore(e => e.Results);
            Connection.GetCollection<Event>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<LatLong>()
               .Id(e => e.ID, autoId: true)
               .Ignore(e => e.Member);
            Connection.GetCollection<LatLong>().EnsureIndex(e => e.ID, false);

            // Coordinates is kept as a reference, while Distance and Bearing are never persisted
            // and read back as defaults.
            BsonMapper.Entity<RadarMember>()
               .Id(e => e.ID, autoId: true)
               .Ignore(e => e.Distance)
               .Ignore(e => e.Bearing)
               .DbRef(e => e.Coordinates);
            Connection.GetCollection<RadarMember>().EnsureIndex(e => e.ID, false);

            // Every formatted, type and recipient property is excluded, so a stored Message keeps
            // only its remaining fields.
            BsonMapper.Entity<Message>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.CreatedAt_Formatted)
                .Ignore(e => e.CreatedAt_ShortFormatted)
                .Ignore(e => e.MessageType)
                .Ignore(e => e.MailboxType)
                .Ignore(e => e.SenderAccountType)
                .Ignore(e => e.ReceiverAccountType)
                .Ignore(e => e.Recipients)
                .Ignore(e => e.Recipients_Formatted);
            Connection.GetCollection<Message>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<NewsCreator>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.AccountType);
            Connection.GetCollection<NewsCreator>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<NewsReferrer>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.AccountType)
                .Ignore(e => e.Matingday_Formatted)
                .Ignore(e => e.ShowMatingday)
                .Ignore(e => e.Litterday_Formatted)
                .Ignore(e => e.ShowLitterday)
                .Ignore(e => e.ShowRace)
                .Ignore(e => e.ShowLitterCount)
                .Ignore(e => e.News);
            Connection.GetCollection<NewsReferrer>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<NewsMedia>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.CanPlayTeaser)
                .Ignore(e => e.Media_Type)
                .Ignore(e => e.ShowPremiumHint)
                .Ignore(e => e.News);
            Connection.GetCollection<NewsMedia>().EnsureIndex(e => e.ID, false);

            // The creator, referrer and media are stored as references and must each be saved
            // separately; News_Event is ignored and never persisted.
            BsonMapper.Entity<News>()
                .Id(e => e.ID, autoId: true)
                .DbRef(e => e.News_Creator)
                .DbRef(e => e.News_Referrer)
                .DbRef(e => e.News_Media)
                .Ignore(e => e.IsSystemNews)
                .Ignore(e => e.News_Type)
                .Ignore(e => e.Create_Date_Formatted)
                .Ignore(e => e.News_Event);
            Connection.GetCollection<News>().EnsureIndex(e => e.ID, false);

            // Only the auto id is configured here; no property of Result or Rules is excluded or
            // stored as a reference.
            BsonMapper.Entity<Result>()
                .Id(e => e.ID, autoId: true);
            Connection.GetCollection<Result>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<Rules>()
                .Id(e => e.ID, autoId: true);
            Connection.GetCollection<Rules>().EnsureIndex(e => e.ID, false);

            BsonMapper.Entity<Search>()
                .Id(e => e.ID, autoId: true)
                .Ignore(e => e.Type)
                .Ignore(e => e.AccountType);
            Connection.GetCollection<Search>().EnsureIndex(e => e.ID, false);
        }
    }
}

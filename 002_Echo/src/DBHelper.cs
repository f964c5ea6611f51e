/*
 * Keeps one process-wide LiteDB connection, opened from the file name, lock mode and password that
 * an injected storage service supplies, and offers maintenance operations on it. Init must run
 * first: it stores the storage service and opens the connection, and ReInit and GetConnection
 * reuse that stored service later. Most operations return quietly when no connection is open.
 * RecreateDatabase combines the others in a fixed order: drop every collection, reopen the
 * connection, then let the storage service create the collections again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LiteDB;

namespace Echo
{
	
	public static class DBHelper
    {
        /// <summary>
        /// Set only by Init. GetConnection and InitCollections read it, so ReInit and
        /// RecreateDatabase depend on an earlier Init.
        /// </summary>
        private static Services.IStorageService _storage;
        /// <summary>
        /// GetConnection reads this from the storage service's LockMode to choose the connection
        /// option.
        /// </summary>
        public enum DBLockMode {
            Shared = 0,
            Exclusive = 1,
            Disabled = 2,
        }

        /// <summary>
        /// Bit flags, so values combine: Error | Query is 1 + 16 = 17, and Full (255) sets all
        /// eight bits from 1 to 128.
        /// </summary>
        [Flags]
        public enum DBLogLevel : byte
        {
            None = 0,
            Error = 1,
            Recovery = 2,
            Command = 4,
            Lock = 8,
            Query = 16,
            Journal = 32,
            Cache = 64,
            Disk = 128,
            Full = 255
        }

        public static object Sync = new object();
        public static LiteDatabase Connection { get; private set; }
        /// <summary>
        /// Builds a new list on every read, so DropDatabase and ClearDatabase loop over a snapshot
        /// while they change the database. Reading it with no connection throws a
        /// NullReferenceException.
        /// </summary>
        public static List<string> CollectionNames { get { return Connection.GetCollectionNames().ToList<string>(); } }

        

        /// <summary>
        /// Only the first call opens a connection. While a connection is open, later calls do
        /// nothing, and their storage argument is ignored.
        /// </summary>
        public static void Init(Services.IStorageService storage)
        {
            try
            {
                if (Connection == null)
                {
                    _storage = storage;
                    Connection = GetConnection();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Disposes the current connection before opening a new one from the stored _storage, so
        /// the storage service from Init is reused.
        /// </summary>
        public static void ReInit()
        {
            if (Connection != null)
            {
                Connection.Dispose();
                Connection = null;
            }
            Connection = GetConnection();
        }

        /// <summary>
        /// Example: database file "app.db" in Shared mode with no password gives
        /// "Filename=app.db;Connection=shared". In Exclusive mode the option is
        /// "Connection=direct".
        /// </summary>
        private static LiteDatabase GetConnection()
        {
            string connectionString = "Filename=" + _storage.GetDatabaseFile();
            
            // The connection type is appended only for the two named values (Exclusive opens the
            // file directly, Shared as shared); any other LockMode value leaves it out.
            if (_storage.LockMode == DBLockMode.Exclusive || _storage.LockMode == DBLockMode.Shared )
            {
                connectionString += ";Connection=" + (_storage.LockMode == DBLockMode.Exclusive ? "direct" : "shared");
            }

             // A null or empty password opens the file with no Password option.
             if( !string.IsNullOrEmpty(_storage.Password) )
            {
                connectionString += ";Password=" + _storage.Password;
            }

            return new LiteDatabase(connectionString);
        }
        /// <summary>
        /// Asks LiteDB for the collection name it uses for TType, then drops by name through the
        /// overload below.
        /// </summary>
        public static void DropCollection<TType>()
        {
            if (Connection == null)
            {
                return;
            }
            DropCollection(Connection.GetCollection<TType>().Name);
        }

        public static void DropCollection(string name)
        {
            if (Connection == null)
            {
                return;
            }
            Connection.DropCollection(name);
        }


        /// <summary>
        /// The storage service decides which collections to create. This class only checks that a
        /// connection exists.
        /// </summary>
        public static void InitCollections()
        {
            if (Connection == null)
            {
                return;
            }
            _storage.InitCollections();
        }
        
        /// <summary>
        /// The order matters: collections are dropped on the old connection, the connection is
        /// reopened, and then the collections are created on the new one.
        /// </summary>
        public static void RecreateDatabase()
        {
            if (Connection == null)
            {
                return;
            }

            DropDatabase();
            ReInit();
            InitCollections();
        }
        public static void ClearCollection(string collection)
        {
            if (Connection == null)
            {
                return;
            }

            Connection.GetCollection(collection).DeleteAll();
        }

        /// <summary>
        /// Has no connection check and throws if no connection is open. ClearDatabase calls it only
        /// after its own check.
        /// </summary>
        public static void ClearCollectionUnsafe(string collection)
        {
            Connection.GetCollection(collection).DeleteAll();
        }

        /// <summary>
        /// Deletes every document but keeps the collections themselves, unlike DropDatabase.
        /// </summary>
        public static void ClearDatabase()
        {

            if (Connection == null)
            {
                return;
            }

            foreach (string collection in DBHelper.CollectionNames)
            {
                DBHelper.ClearCollectionUnsafe(collection);
            }
        }

        /// <summary>
        /// Removes each collection completely, walking the name snapshot from CollectionNames.
        /// </summary>
        public static void DropDatabase()
        {
            if (Connection == null)
            {
                return;
            }

            foreach (string collection in DBHelper.CollectionNames)
            {
                DBHelper.DropCollection(collection);
            }
        }

        /// <summary>
        /// LiteDB's Rebuild rewrites the data file, which gives back the space left by deleted
        /// data.
        /// </summary>
        public static void ShrinkDatabase()
        {
            if (Connection == null)
            {
                return;
            }

            Connection.Rebuild();
        }
    }
}

using System;

using Echo.Entities;
using LiteDB;

namespace Echo.Services
{
    /// <summary>
    /// An IStorageService should provide the core operations with an underlying storage system.
    /// </summary>
    public interface IStorageService
    {
        /// <summary>
        /// Password used to open the database file.
        /// </summary>
        string          Password { get; }
        DBHelper.DBLockMode LockMode { get; }
        Action< string> Logging { get; }
        DBHelper.DBLogLevel LogLevel { get; }

        string GetDatabaseFile();
        /// <summary>
        /// Prepares the database collections for the stored entity types.
        /// </summary>
        void InitCollections();
    }
}

using System;
using LiteDB;

namespace Echo.Entities
{
    /// <summary>
    /// Data model abstract containing the attributes for every data object from the database.
    /// </summary>
    public interface IEntityContract
    {
        /// <summary>
        /// Record identifier, used to build the single-record, update and delete paths.
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// Time associated with the record.
        /// </summary>
        DateTime Timestamp { get; set; }
    }
}

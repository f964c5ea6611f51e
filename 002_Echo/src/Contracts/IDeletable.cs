namespace Echo.Contracts
{
    /// <summary>
    /// An IDeletable should provide the path to delete a record.
    /// </summary>
    public interface IDeletable : INetworkable
    {
        /// <summary>
        /// Path for deleting the record with the given id.
        /// </summary>
        string DeletePath(int id);
    }
}

namespace Echo.Contracts
{
    /// <summary>
    /// An IUpdateable should provide the path to update a record.
    /// </summary>
    public interface IUpdateable : INetworkable
    {
        /// <summary>
        /// Path for updating the record with the given id.
        /// </summary>
        string UpdatePath(int id);
    }
}

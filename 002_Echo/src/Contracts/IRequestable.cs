namespace Echo.Contracts
{
    /// <summary>
    /// An IRequestable should provide the path of a single record.
    /// </summary>
    public interface IRequestable : INetworkable
    {
        /// <summary>
        /// Path of the single record with the given id.
        /// </summary>
        string ResourcePath(int id);
    }
}

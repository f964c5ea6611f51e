namespace Echo.Contracts
{
    /// <summary>
    /// An ICollectable should provide the path of its collection.
    /// </summary>
    public interface ICollectable : INetworkable
    {
        /// <summary>
        /// Path of the whole collection, without paging.
        /// </summary>
        string CollectionPath();
    }
}

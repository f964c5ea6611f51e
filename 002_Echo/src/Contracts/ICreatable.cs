namespace Echo.Contracts
{
    /// <summary>
    /// An ICreatable should provide the path to create a record.
    /// </summary>
    public interface ICreatable : INetworkable
    {
        /// <summary>
        /// Path the create request is sent to.
        /// </summary>
        string CreatePath();
    }
}

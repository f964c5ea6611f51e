namespace Echo.Contracts
{
    /// <summary>
    /// A capability whose fetched entities may be answered from the local cache while fresh.
    /// </summary>
    public interface ICacheable : ICapabilityType
    {
    }
}

namespace Echo.Contracts
{
    /// <summary>
    /// Marks a service as a capability that a query or change can be built against.
    /// </summary>
    public interface ICapabilityType
    {
    }
}

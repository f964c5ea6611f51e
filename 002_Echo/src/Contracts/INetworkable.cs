using ApiPlugin = MvvmCross.Plugin.Network.Rest;

namespace Echo.Contracts
{
    /// <summary>
    /// An INetworkable should have the ability to request data.
    /// </summary>
    public interface INetworkable : ICapabilityType
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Data.Contracts.INetworkable"/> can request.
        /// If the app is not connected to a network the value will be set to <c>false</c>,
        /// else it will be set to <c>true</c>.
        /// </summary>
        /// <value><c>true</c> if can request; otherwise, <c>false</c>.</value>
        bool CanRequest { get; set; }
    }
}

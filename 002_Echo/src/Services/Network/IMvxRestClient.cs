namespace Echo.Services.Network
{
    /// <summary>
    /// The REST client as this project registers and injects it.
    /// </summary>
    public interface IMvxRestClient : MvvmCross.Plugin.Network.Rest.IMvxRestClient
    {
    }
}

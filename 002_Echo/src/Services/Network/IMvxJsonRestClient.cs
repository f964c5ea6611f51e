namespace Echo.Services.Network
{
    /// <summary>
    /// The JSON REST client as this project registers and injects it.
    /// </summary>
    public interface IMvxJsonRestClient : MvvmCross.Plugin.Network.Rest.IMvxJsonRestClient
    {
    }
}

/*
 * Exposes MvvmCross's REST client through the app's own interface and adds nothing.
 */
using System.Net.Http;

using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network
{
    public class MvxRestClient : MvvmCross.Plugin.Network.Rest.MvxRestClient, IMvxRestClient
    {
        
    }
}

/*
 * Exposes MvvmCross's JSON REST client through the app's own interface and adds nothing.
 */
using System.Net.Http;

using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network
{
    public class MvxJsonRestClient : MvvmCross.Plugin.Network.Rest.MvxJsonRestClient, IMvxJsonRestClient
    {
        
    }
}

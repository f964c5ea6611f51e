/*
 * Declares builders that turn a capability contract from Echo.Contracts, together with an id,
 * paging values or a request object, into an MvxRestRequest; GetBaseUrl exposes the base URL
 * string.
 */
using ApiPlugin = MvvmCross.Plugin.Network.Rest;
using Newtonsoft.Json;

using Echo.Contracts;

namespace Echo.Services.Network.Builder
{
    /// <summary>
    /// An IRequestBuilder should provide functionality to create requests according to its parameters.
    /// </summary>
    public interface IRequestBuilderService
    {
        ApiPlugin.MvxRestRequest Get(int id, IRequestable Capability);
        ApiPlugin.MvxRestRequest Collection(ICollectable Capability);
        ApiPlugin.MvxRestRequest Collection(int limit, int offset, IPaginatable Capability);
        /// <summary>
        /// Lower-level entry that takes raw URL parameters and a request type instead of a
        /// capability; Request_Object defaults to null.
        /// </summary>
        ApiPlugin.MvxRestRequest BuildRestRequest(string URL_Params, RequestBuilderServiceCore.RequestTypes Request_Type, object Request_Object = null);
        ApiPlugin.MvxRestRequest Create(ICreatable Capability, object Request_Object);
        ApiPlugin.MvxRestRequest Update(int id, IUpdateable Capability, object Request_Object);
        ApiPlugin.MvxRestRequest Delete(int id, IDeletable Capability, object Request_Object);
        string GetBaseUrl();
    }
}

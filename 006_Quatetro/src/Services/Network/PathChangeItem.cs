using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using MvvmCross.Plugin.Network.Rest;

namespace Quatetro.Services.Network
{
    /// <summary>
    /// A change sent to a fixed path with a given verb, for calls that do not fit the capability
    /// paths (e.g. "animals/5/images" or "favorites/animals/5"). The local repository is left alone;
    /// the calling service applies the result to its entities itself.
    /// </summary>
    public class PathChangeItem<EntityDataT> : ChangeBase<EntityDataT>
        where EntityDataT : EntityAbstract, new()
    {
        readonly string m_Path;
        readonly RequestBuilderServiceCore.RequestTypes m_RequestType;

        public PathChangeItem(ICapabilityType CapabilityType, string Path, RequestBuilderServiceCore.RequestTypes RequestType, object RequestData, EntityDataT EntityData)
            : base(CapabilityType, RequestData, EntityData)
        {
            m_Path = Path;
            m_RequestType = RequestType;
        }

        public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
        {
            // A null RequestData sends no body, as the body-less PATCH and DELETE calls expect.
            return RequestBuilder.BuildRestRequest(m_Path, m_RequestType, m_RequestData);
        }
    }
}

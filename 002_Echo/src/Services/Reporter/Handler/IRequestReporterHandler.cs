using System;
using ApiPlugin = MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Reporter.Handler
{
    /// <summary>
    /// An IRequestReporterHandler provides operations to create a request reporter according to the its specification.
    /// </summary>
    public interface IRequestReporterHandler
    {
        /// <summary>
        /// Networks the request starting.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <param name="ignoreRequest">If set to <c>true</c> ignore request.</param>
        /// <param name="shouldRequest">If set to <c>true</c> should request.</param>
        void NetworkRequestStarting(ApiPlugin.MvxRestRequest request, bool ignoreRequest, bool shouldRequest);
        /// <summary>
        /// Networks the request started.
        /// </summary>
        /// <param name="request">Request.</param>
        void NetworkRequestStarted(ApiPlugin.MvxRestRequest request);
        /// <summary>
        /// Networks the request finishing.
        /// </summary>
        /// <param name="response">Response.</param>
        /// <param name="error">Error.</param>
        void NetworkRequestFinishing(ApiPlugin.MvxRestResponse response, Exception error);
        /// <summary>
        /// Networks the request finished.
        /// </summary>
        /// <param name="response">Response.</param>
        /// <param name="error">Error.</param>
        void NetworkRequestFinished(ApiPlugin.MvxRestResponse response, Exception error);
    }
}

using System;
using ApiPlugin = MvvmCross.Plugin.Network.Rest;

namespace Echo.Contracts.Listener
{
    /// <summary>
    /// An IRequestListener should listen to any request operations.
    /// </summary>
    public interface IRequestListener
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

        /// <summary>
        /// Measures the performance of a request.
        /// </summary>
        /// <param name="request"> The MvxRestRequest. </param>
        /// <param name="response"> The MvxRestResponse. </param>
        /// <param name="duration">Duration</param>
        /// <param name="error">Error.</param>
        void MeasurePerformance(ApiPlugin.MvxRestRequest request, ApiPlugin.MvxRestResponse response, TimeSpan duration, Exception error);
    }
}

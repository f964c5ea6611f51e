/*
 * Request listener that reports each measured request's duration through CrashHandler and ignores
 * every other lifecycle notification.
 */
using Echo.Contracts.Listener;
using MvvmCross.Plugin.Network.Rest;
using System;

namespace Quatetro.Droid.Utils
{
    public class RequestReporterListener : IRequestListener
    {
        public void MeasurePerformance(MvxRestRequest request, MvxRestResponse response, TimeSpan duration, Exception error)
        {
            // Only the request and its duration are passed on; the response and any error are
            // dropped.
            CrashHandler.ReportPerformance(request, duration);
        }

        public void NetworkRequestFinished(MvxRestResponse response, Exception error)
        {

        }

        public void NetworkRequestFinishing(MvxRestResponse response, Exception error)
        {

        }

        public void NetworkRequestStarted(MvxRestRequest request)
        {

        }

        public void NetworkRequestStarting(MvxRestRequest request, bool ignoreRequest, bool shouldRequest)
        {

        }
    }
}

/*
 * Times a network request and forwards each phase to an optional listener. The calls come in the
 * order Starting, Started, Finishing, Finished. Started starts the stopwatch, and Finishing pauses
 * it while its listener runs and then resumes. Finished stops it, reports the elapsed time
 * together with the request saved at Starting, and resets. One request and one stopwatch are held,
 * so an instance tracks one request at a time.
 */
using MvvmCross.Plugin.Network.Rest;
using System;
using System.Diagnostics;

namespace Echo.Services.Reporter.Handler
{
    public class RequestReporterHandler : IRequestReporterHandler
    {
        private Contracts.Listener.IRequestListener m_Listener;
        private MvxRestRequest m_Request;
        private Stopwatch m_Stopwatch;

        public RequestReporterHandler(Contracts.Listener.IRequestListener listener)
        {
            m_Listener = listener;
            m_Stopwatch = new Stopwatch();
        }

        public void NetworkRequestStarting(MvxRestRequest request, bool ignoreRequest, bool shouldRequest)
        {
            m_Request = request;
            if (m_Listener != null)
                m_Listener.NetworkRequestStarting(request, ignoreRequest, shouldRequest);

        }

        public void NetworkRequestStarted(MvxRestRequest request)
        {
            if (m_Listener != null)
                m_Listener.NetworkRequestStarted(request);

            m_Stopwatch.Start();

        }

        public void NetworkRequestFinishing(MvxRestResponse response, Exception error)
        {
            // The pause keeps the listener's own work in Finishing out of the measured time.
            m_Stopwatch.Stop();
            if (m_Listener != null)
                m_Listener.NetworkRequestFinishing(response, error);

            m_Stopwatch.Start();
        }

        public void NetworkRequestFinished(MvxRestResponse response, Exception error)
        {
            m_Stopwatch.Stop();

            if (m_Listener != null)
                m_Listener.NetworkRequestFinished(response, error);

            // Elapsed runs from Started to Finished, minus the time the listeners spent in
            // Finishing.
            if (m_Listener != null)
                m_Listener.MeasurePerformance(m_Request, response, m_Stopwatch.Elapsed, error);

            // Resets the stopwatch to zero so the next request starts timing from nothing.
            m_Stopwatch.Reset();
            
        }
    }
}

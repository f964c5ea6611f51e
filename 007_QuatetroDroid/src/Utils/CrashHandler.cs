using System;
using MvvmCross;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Plugin.Network.Rest;

namespace Quatetro.Droid.Utils
{
    /// <summary>
    /// Crash and performance reports; no reporting service is configured, so they go to the log.
    /// </summary>
    public static class CrashHandler
    {
        public static void ReportCrash(Exception exception)
        {
            if (Mvx.IoCProvider.TryResolve<IMvxLog>(out var log))
                log.Error(exception.ToLongString());
        }

        public static void ReportPerformance(MvxRestRequest request, TimeSpan duration)
        {
            if (Mvx.IoCProvider.TryResolve<IMvxLog>(out var log))
                log.Trace("{0} {1} took {2} ms", request?.Verb, request?.Uri, (long)duration.TotalMilliseconds);
        }
    }
}

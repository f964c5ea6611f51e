using System;

namespace Quatetro.Services
{
    /// <summary>
    /// Version of the installed app and where the server tells the newest one.
    /// </summary>
    public interface IVersionInfoService
    {
        /// <summary>
        /// Path of the server resource that returns the newest version of this platform.
        /// </summary>
        string VersionApiUrl { get; }

        /// <summary>
        /// Version of the installed app.
        /// </summary>
        Version AppVersion { get; }

        /// <summary>
        /// Build number of the installed app.
        /// </summary>
        int VersionCode { get; }
    }
}

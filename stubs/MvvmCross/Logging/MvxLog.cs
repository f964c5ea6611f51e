// Stand-in for MvvmCross 6 logging (not served here): a log that writes to the console.
using System;

namespace MvvmCross.Logging
{
    public enum MvxLogLevel { Trace, Debug, Info, Warn, Error, Fatal }

    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }

    public class MvxConsoleLog : IMvxLog
    {
        public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            // A null messageFunc always gives true here, so every level counts as enabled, whereas
            // MvvmCross logs use that call to report whether the level is actually enabled.
            if (messageFunc == null) return true;
            var message = formatParameters == null || formatParameters.Length == 0
                ? messageFunc() : string.Format(messageFunc(), formatParameters);
            Console.Error.WriteLine("[" + logLevel + "] " + message + (exception == null ? "" : " " + exception));
            return true;
        }
    }

    public static class MvxLogExtensions
    {
        public static void Trace(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Trace, () => message, null, args);
        public static void Debug(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Debug, () => message, null, args);
        public static void Warn(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Warn, () => message, null, args);
        public static void Error(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Error, () => message, null, args);
    }
}

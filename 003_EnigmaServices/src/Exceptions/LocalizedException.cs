using System;

namespace Enigma.Exceptions
{
    /// <summary>
    /// Error whose message is shown to the user; the base of the app's own error types.
    /// </summary>
    public class LocalizedException : Exception
    {
        public LocalizedException(string message) : base(message)
        {
        }

        public LocalizedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

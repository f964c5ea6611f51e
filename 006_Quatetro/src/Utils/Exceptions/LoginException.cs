/*
 * LoginException subclasses LocalizedException and only forwards a message and an optional inner
 * exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class LoginException : LocalizedException
    {
        public LoginException(string message) : base(message)
        {
        }

        public LoginException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

/*
 * Declares ContactDeclineFailedException, deriving from LocalizedException, with constructors that
 * pass a message and an optional inner exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class ContactDeclineFailedException : LocalizedException
    {
        public ContactDeclineFailedException(string message) : base(message)
        {
        }

        public ContactDeclineFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

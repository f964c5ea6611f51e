/*
 * ContactDeleteFailedException subclasses LocalizedException and adds nothing beyond two
 * constructors forwarding a message and an optional inner exception.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class ContactDeleteFailedException : LocalizedException
    {
        public ContactDeleteFailedException(string message) : base(message)
        {
        }

        public ContactDeleteFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

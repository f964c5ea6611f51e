/*
 * ContactAddFailedException is a LocalizedException subtype; both constructors only forward the
 * message and, in one case, an inner exception.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class ContactAddFailedException : LocalizedException
    {
        public ContactAddFailedException(string message) : base(message)
        {
        }

        public ContactAddFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

/*
 * Declares ContactAcceptFailedException as a LocalizedException subtype whose constructors hand a
 * message and an optional inner exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class ContactAcceptFailedException : LocalizedException
    {
        public ContactAcceptFailedException(string message) : base(message)
        {
        }

        public ContactAcceptFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

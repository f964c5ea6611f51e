/*
 * Declares MessageNotFoundException, a LocalizedException subtype forwarding a message, with or
 * without an inner exception, to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class MessageNotFoundException : LocalizedException
    {
        public MessageNotFoundException(string message) : base(message)
        {
        }

        public MessageNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

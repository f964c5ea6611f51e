/*
 * EventNotFoundException derives from LocalizedException, forwarding a message and an optional
 * inner exception to the base constructors.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class EventNotFoundException : LocalizedException
    {
        public EventNotFoundException(string message) : base(message)
        {
        }

        public EventNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

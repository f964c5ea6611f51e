/*
 * SubscriptionFailedException subclasses LocalizedException; its two constructors forward a
 * message and an optional inner exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class SubscriptionFailedException : LocalizedException
    {
        public SubscriptionFailedException(string message) : base(message)
        {
        }

        public SubscriptionFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

/*
 * RadarActivateStateChangeException is a LocalizedException subtype whose constructors forward a
 * message and, optionally, an inner exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class RadarActivateStateChangeException : LocalizedException
    {
        public RadarActivateStateChangeException(string message) : base(message)
        {
        }

        public RadarActivateStateChangeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

/*
 * Declares RadarLoadException, a LocalizedException passing a message and an optional inner
 * exception to its base constructors.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class RadarLoadException : LocalizedException
    {
        public RadarLoadException(string message) : base(message)
        {
        }

        public RadarLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

/*
 * Declares AnimalNotFoundException, a LocalizedException whose two constructors pass a message,
 * and optionally an inner exception, to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class AnimalNotFoundException : LocalizedException
    {
        public AnimalNotFoundException(string message) : base(message)
        {
        }

        public AnimalNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

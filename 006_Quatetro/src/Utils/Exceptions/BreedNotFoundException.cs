/*
 * BreedNotFoundException derives from LocalizedException and forwards a message, with or without
 * an inner exception, to its base constructors.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class BreedNotFoundException : LocalizedException
    {
        public BreedNotFoundException(string message) : base(message)
        {
        }

        public BreedNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

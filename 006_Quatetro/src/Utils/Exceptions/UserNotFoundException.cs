/*
 * UserNotFoundException is a LocalizedException whose constructors hand a message, with or without
 * an inner exception, to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class UserNotFoundException : LocalizedException
    {
        public UserNotFoundException(string message) : base(message)
        {
        }

        public UserNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

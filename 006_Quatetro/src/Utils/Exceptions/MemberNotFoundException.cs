/*
 * MemberNotFoundException is a LocalizedException whose two constructors pass a message and an
 * optional inner exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class MemberNotFoundException : LocalizedException
    {
        public MemberNotFoundException(string message) : base(message)
        {
        }

        public MemberNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

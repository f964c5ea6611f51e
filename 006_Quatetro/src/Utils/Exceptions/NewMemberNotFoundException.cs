/*
 * NewMemberNotFoundException derives from LocalizedException and adds only constructors that hand
 * a message and an optional inner exception to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class NewMemberNotFoundException : LocalizedException
    {
        public NewMemberNotFoundException(string message) : base(message)
        {
        }

        public NewMemberNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

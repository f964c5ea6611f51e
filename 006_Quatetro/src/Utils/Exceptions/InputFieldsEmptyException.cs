/*
 * Declares InputFieldsEmptyException as a LocalizedException subtype with message and
 * message-plus-inner-exception constructors passed to the base.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class InputFieldsEmptyException : LocalizedException
    {
        public InputFieldsEmptyException(string message) : base(message)
        {
        }

        public InputFieldsEmptyException(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}

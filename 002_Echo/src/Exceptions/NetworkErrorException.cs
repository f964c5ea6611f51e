/*
 * Exception that forwards its message and causing exception to the base as InnerException.
 */
using System;

namespace Echo.Exceptions
{
    public class NetworkErrorException : Exception
    {
        public NetworkErrorException(string Message, Exception BaseException) : base(Message, BaseException)
        {

        }
    }
}

// Stand-in for MvvmCross 6 (not served here): exception helpers.
using System;

namespace MvvmCross.Exceptions
{
    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args))
        {
        }
    }

    public class MvxException : Exception
    {
        public MvxException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args))
        {
        }
    }

    public static class MvxExceptionExtensions
    {
        public static string ToLongString(this Exception exception) => exception?.ToString() ?? "null exception";
    }
}

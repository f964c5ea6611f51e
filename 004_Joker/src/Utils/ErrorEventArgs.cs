/*
 * Event data that carries an error message, which only the constructor sets.
 */
using System;

namespace Joker.Utils
{
    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public ErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}

/*
 * An Exception that carries an AdditionalInformation dictionary. The message-only constructor
 * supplies an empty Dictionary<string, object>, while the parameterless constructor leaves
 * AdditionalInformation null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quatetro.Utils.Exceptions
{
    public class DebugException : Exception
    {
        public IDictionary AdditionalInformation { get; private set; }

        public DebugException()
            : base()
        {
        }

        public DebugException(string message)
            : this(message, new Dictionary<string, object>())
        {
        }

        public DebugException(string message, IDictionary additionalInformation)
            : base(message)
        {
            this.AdditionalInformation = additionalInformation;
        }
    }
}

/*
 * ContactWizardException is a LocalizedException whose constructors pass a message, and optionally
 * an inner exception, to the base class.
 */
using System;
using Enigma.Exceptions;

namespace Quatetro.Utils.Exceptions
{
    public class ContactWizardException : LocalizedException
    {
        public ContactWizardException(string message) : base(message)
        {
        }

        public ContactWizardException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

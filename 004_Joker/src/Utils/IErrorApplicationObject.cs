/*
 * Contract for the app-wide error reporter that view-models resolve from IoC and listeners
 * subscribe to.
 */
using System;

namespace Joker.Utils
{
    public interface IErrorApplicationObject
    {
        void ReportError( string error );
        void ReportException( Exception ex );

        event EventHandler< ErrorEventArgs > ErrorReported;
        event EventHandler< ExceptionEventArgs > ExceptionReported;
    }
}

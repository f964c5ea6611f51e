/*
 * Logs errors and exceptions through the IoC-registered logger, then forwards them to subscribers
 * on the main thread; nothing is dispatched when no one has subscribed.
 */
using System;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Logging;

namespace Joker.Utils
{
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public Exception ExObject
        {
            get;
            private set;
        }

        public ExceptionEventArgs( Exception ex )
        {
            ExObject = ex;
        }
    }

    public class ErrorApplicationObject : MvxMainThreadDispatchingObject, IErrorApplicationObject
    {
        public event EventHandler< ErrorEventArgs > ErrorReported;

        public event EventHandler< ExceptionEventArgs > ExceptionReported;

        public virtual void ReportError( string error )
        {
            MvvmCross.Logging.MvxLogExtensions.Error(Mvx.IoCProvider.Resolve<IMvxLog>(), error);

            if( ErrorReported == null )
                return;

            InvokeOnMainThread( ( ) =>
            {
                // Checked again because a handler may unsubscribe before the dispatched action
                // runs.
                if( ErrorReported != null )
                    ErrorReported( this, new ErrorEventArgs( error ) );
            } );
        }

        public virtual void ReportException( Exception ex )
        {
            // The full ToString text, including the stack trace, goes to the log.
            MvvmCross.Logging.MvxLogExtensions.Error(Mvx.IoCProvider.Resolve<IMvxLog>(), ex.ToString());

            if( ExceptionReported == null )
                return;

            InvokeOnMainThread( ( ) =>
            {
                if( ExceptionReported != null )
                    ExceptionReported( this, new ExceptionEventArgs( ex ) );
            } );
        }
    }
}

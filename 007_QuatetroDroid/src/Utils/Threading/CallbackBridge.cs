/*
 * Turns a callback-style request into an awaitable Task<T>. DispatchRequest resets the shared
 * result fields, then, on a thread-pool thread, runs StartRequest and blocks until OnRequestResult
 * or OnRequestError signals the event. It then returns the result or rethrows the error. State
 * lives in fields, so each instance handles one dispatch at a time, and a request that never calls
 * back leaves the task and its thread waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Quatetro.Droid.Utils.Threading
{
    public abstract class CallbackBridge<T> : ICallbackBridge<T>
    {
        private AutoResetEvent _autoResetEvent;
        protected Action _request;
        protected Exception _taskError;
        protected T _taskResult;

        public CallbackBridge() { }

        public CallbackBridge(Action request) {
            _request = request;
        }

        public Task<T> DispatchRequest()
        {
            _autoResetEvent = new AutoResetEvent(false);
            _taskResult = default(T);
            _taskError = null;

            return Task.Run(() =>
            {
                StartRequest();
                _autoResetEvent.WaitOne();

                if (_taskError != null)
                {
                    throw _taskError;
                }

                return _taskResult;
            });
        }

        /// <summary>
        /// Valid only after DispatchRequest has created the event.
        /// </summary>
        public void OnRequestResult(T result)
        {
            _taskResult = result;
            _autoResetEvent.Set();
        }

        public void OnRequestError(Exception exception)
        {
            _taskError = exception;
            _autoResetEvent.Set();
        }

        protected virtual void StartRequest()
        {
            if (_request == null)
                throw new InvalidOperationException("If you want to use the callback bridge without a request closure, you have to override StartRequest() yourself and implement it.");

            _request();
        }
    }
}

using System;
using System.Threading.Tasks;

namespace Quatetro.Droid.Utils.Threading
{
    /// <summary>
    /// A callback-style request awaited as a Task: DispatchRequest starts it, and exactly one of
    /// OnRequestResult or OnRequestError ends it.
    /// </summary>
    public interface ICallbackBridge<T>
    {
        Task<T> DispatchRequest();

        void OnRequestResult(T result);

        void OnRequestError(Exception error);
    }
}

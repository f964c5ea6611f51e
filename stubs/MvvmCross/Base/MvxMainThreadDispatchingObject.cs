// Stand-in for MvvmCross 6 (not served here): main-thread dispatch; there is no UI thread, so actions run at once.
using System;
using MvvmCross.Logging;

namespace MvvmCross.Base
{
    public abstract class MvxMainThreadDispatchingObject
    {
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
            => MvxImmediateDispatch.Run(action, maskExceptions);
    }

    /// <summary>Runs an action on the calling thread; a masked exception is logged, not thrown.</summary>
    internal static class MvxImmediateDispatch
    {
        public static bool Run(Action action, bool maskExceptions)
        {
            if (!maskExceptions)
            {
                action();
                return true;
            }
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                LogMasked(e);
                return false;
            }
        }

        public static void LogMasked(Exception e)
        {
            if (Mvx.IoCProvider.TryResolve<IMvxLog>(out var log))
                log.Error("Exception in a dispatched action or command: " + e);
            else
                Console.Error.WriteLine("[Error] Exception masked: " + e);
        }
    }
}

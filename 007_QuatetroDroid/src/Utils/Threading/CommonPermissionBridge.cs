/*
 * Lazily created shared bool bridge; callers set the request action before DispatchRequest and
 * then await a single permission answer.
 */
using System;

namespace Quatetro.Droid.Utils.Threading
{
    public class CommonPermissionBridge : CallbackBridge<bool>
    {
        private static CommonPermissionBridge _instance;
        public static CommonPermissionBridge Instance { get => _instance = _instance ?? new CommonPermissionBridge(); }

        private CommonPermissionBridge() : base() { }

        public void SetRequestAction(Action request)
        {
            _request = request;
        }
    }
}

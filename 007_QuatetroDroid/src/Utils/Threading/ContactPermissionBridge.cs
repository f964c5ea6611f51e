/*
 * Same lazily created shared bool bridge as CommonPermissionBridge, but a separate instance, so
 * its request action and answer never mix with that one's.
 */
using System;

namespace Quatetro.Droid.Utils.Threading
{
    public class ContactPermissionBridge : CallbackBridge<bool>
    {
        private static ContactPermissionBridge _instance;
        public static ContactPermissionBridge Instance { get => _instance = _instance ?? new ContactPermissionBridge(); }

        private ContactPermissionBridge() : base() { }

        public void SetRequestAction(Action request)
        {
            _request = request;
        }
    }
}

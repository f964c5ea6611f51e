using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Quatetro.Droid.Controls.Contacts
{
    /// <summary>
    /// Bound list of the contact screen. Layout files use this Java name, so renaming it breaks
    /// their inflation.
    /// </summary>
    [Register("quatetro.droid.controls.contacts.ContactListView")]
    public class ContactListView : MvxListView
    {
        public ContactListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ContactListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs, adapter)
        {
        }

        protected ContactListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

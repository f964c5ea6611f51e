using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Small counter drawn on a paw menu tab. The menu sets its Text and Visibility; the round
    /// background comes from the layout.
    /// </summary>
    [Register("quatetro.droid.controls.BadgeView")]
    public class BadgeView : TextView
    {
        public BadgeView(Context context) : base(context)
        {
        }

        public BadgeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected BadgeView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

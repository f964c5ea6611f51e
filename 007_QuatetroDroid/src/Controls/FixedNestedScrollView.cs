using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Nested scroll view of the message editor. Layout files use this Java name, so renaming it
    /// breaks their inflation.
    /// </summary>
    [Register("quatetro.droid.controls.FixedNestedScrollView")]
    public class FixedNestedScrollView : NestedScrollView
    {
        public FixedNestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected FixedNestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

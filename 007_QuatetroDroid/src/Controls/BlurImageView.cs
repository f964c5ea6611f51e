using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Header picture behind the member's details. It loads its URL like UniversalImageView; the
    /// member view switches its scale type once the picture is ready.
    /// </summary>
    [Register("quatetro.droid.controls.BlurImageView")]
    public class BlurImageView : UniversalImageView
    {
        public BlurImageView(Context context) : base(context)
        {
        }

        public BlurImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected BlurImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

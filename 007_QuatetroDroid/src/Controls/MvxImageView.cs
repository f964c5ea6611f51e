/*
 * Exposes UniversalImageView to Android under a fixed Java class name, and both constructors
 * simply forward to the base class.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Quatetro.Droid.Controls
{
    [Register("quatetro.droid.controls.MvxImageView")]
    public class MvxImageView : UniversalImageView
    {
        public MvxImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Layout inflation from XML uses this constructor and passes in the element's attributes.
        /// </summary>
        public MvxImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

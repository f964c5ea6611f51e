/*
 * Extension overloads on Context that mirror each ObtainStyledAttributes form and wrap the
 * resulting TypedArray in a DisposableTypedArray. Callers can then read attributes inside a using
 * block, as the header list view does.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Quatetro.Droid.Controls.SwipeListView
{
	public static class ContextExtensions
    {
        public static DisposableTypedArray ObtainDisposableStyledAttributes(this Context ctx, int[] attrs)
        {
            return new DisposableTypedArray(ctx.ObtainStyledAttributes(attrs));
        }

        public static DisposableTypedArray ObtainDisposableStyledAttributes(this Context ctx, IAttributeSet set, int[] attrs)
        {
            return new DisposableTypedArray(ctx.ObtainStyledAttributes(set, attrs));
        }

        public static DisposableTypedArray ObtainDisposableStyledAttributes(this Context ctx, int resid, int[] attrs)
        {
            return new DisposableTypedArray(ctx.ObtainStyledAttributes(resid, attrs));
        }

        /// <summary>
        /// The style attribute and the style resource supply defaults for attributes the set leaves
        /// out.
        /// </summary>
        public static DisposableTypedArray ObtainDisposableStyledAttributes(this Context ctx, IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            return new DisposableTypedArray(ctx.ObtainStyledAttributes(set, attrs, defStyleAttr, defStyleRes));
        }
    }
}

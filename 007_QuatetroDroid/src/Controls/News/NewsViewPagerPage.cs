/*
 * A LinearLayout with no added behavior; both constructors only pass their arguments to the base
 * class.
 */
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;

namespace Quatetro.Droid.Controls.News
{
    public class NewsViewPagerPage : LinearLayout
    {
        public NewsViewPagerPage(Context context) : base(context)
        {

        }

        /// <summary>
        /// Android uses this overload when inflating the view from XML.
        /// </summary>
        public NewsViewPagerPage(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }



    }
}

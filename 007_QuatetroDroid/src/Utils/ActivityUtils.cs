using Android.App;
using Plugin.CurrentActivity;

namespace Quatetro.Droid.Utils
{
    public static class ActivityUtils
    {
        /// <summary>
        /// The activity on top, as the CurrentActivity plug-in (initialised by App.OnCreate) tracks it.
        /// </summary>
        public static Activity CurrentActivity => CrossCurrentActivity.Current.Activity;
    }
}

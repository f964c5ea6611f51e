using Android.Support.V4.App;
using MvvmCross;
using Quatetro.Droid.Dialog;
using Quatetro.Services;
using Quatetro.Utils.RateMe;

namespace Quatetro.Droid.Utils
{
    /// <summary>
    /// Android side of the core RateMeMaybe: the core decides on each launch whether to prompt, and
    /// this shows the prompt as a RateMeMaybeDialog on the given activity.
    /// </summary>
    public class RateMeMaybeAndroid : IRateMeMaybe
    {
        private readonly FragmentActivity m_Activity;
        private RateMeMaybe m_Core;

        public RateMeMaybeAndroid() : this(null)
        {
        }

        private RateMeMaybeAndroid(FragmentActivity activity)
        {
            m_Activity = activity;
        }

        private RateMeMaybe Core => m_Core ?? (m_Core = new RateMeMaybe(this, Mvx.IoCProvider.Resolve<ICommonActionService>(), Mvx.IoCProvider.Resolve<ILangService>()));

        public static void Run(FragmentActivity activity)
        {
            new RateMeMaybeAndroid(activity).Core.Run();
        }

        /// <summary>
        /// Shows the prompt on the given activity, or on the one on top when none was given.
        /// </summary>
        public void ShowDialog()
        {
            var activity = m_Activity ?? ActivityUtils.CurrentActivity as FragmentActivity;
            if (activity != null)
                new RateMeMaybeDialog(Core).Show(activity.SupportFragmentManager, "rate_me_maybe");
        }
    }
}

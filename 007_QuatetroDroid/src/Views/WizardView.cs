/*
 * Portrait wizard activity that pages through content in a bindable ViewPager and links a circle
 * page indicator to it. NoHistory is false, so this activity stays on the back stack; LoginView's
 * back button navigates to its view model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Quatetro.Droid.Controls;
using Quatetro.Droid.Controls.ViewPageIndicator;
using Quatetro.ViewModels;
using Joker.Droid.Controls;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace Quatetro.Droid.Views
{
    [Activity(NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait)]
    internal class WizardView : MvxActivity<WizardViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.view_wizard);
            var clipSwiper = FindViewById<MvxBindableViewPager>(Resource.Id.wizard_viewpager);
            // The null-conditional call skips indicator setup when the layout has no indicator
            // view.
            FindViewById<CirclePageIndicator>(Resource.Id.wizard_viewpagerindicator)?.SetViewPager(clipSwiper);
        }
    }
}

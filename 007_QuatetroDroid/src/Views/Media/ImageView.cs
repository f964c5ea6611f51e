using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Joker.Droid.Controls;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Media
{
    /// <summary>
    /// Full-size pictures to swipe through, with a counter and a slideshow. The page on screen
    /// follows Position, and a swipe hands the new page to PageSelectedCommand.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class ImageView : PawMenuBaseView<ImageViewModel>, ViewPager.IOnPageChangeListener
    {
        public ImageView() : base(Resource.Layout.image_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<MvxBindableViewPager>(Resource.Id.image_viewpager).AddOnPageChangeListener(this);
        }

        public void OnPageSelected(int position)
        {
            // A page the view model selected itself (the slideshow) is not handed back.
            if (position != ViewModel.Position)
                ViewModel.PageSelectedCommand.Execute(position);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageScrollStateChanged(int state)
        {
        }
    }
}

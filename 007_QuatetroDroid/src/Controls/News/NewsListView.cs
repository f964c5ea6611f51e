/*
 * A header-capable list of news rows. On every scroll change it runs each visible row's
 * visit-tracking command, and starts or stops video players depending on whether they cross a band
 * around the screen's vertical middle. It uses a new NewsAdapter unless one is supplied, and sets
 * the near-end limit to five rows. Nested scrolling is enabled so the list can cooperate with an
 * enclosing CoordinatorLayout.
 */
using Android.Content;
using Android.Util;
using Joker.Droid.Controls;
using Joker.Droid.Controls.ListViewWithHeader;
using Quatetro.Droid.Controls.ExoPlayer;
using Quatetro.ViewModels.News;
using Android.Support.V4.View;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Binding.Views;
using Android.Runtime;
using Android.Support.Design.Widget;

namespace Quatetro.Droid.Controls.News
{
    [Register("quatetro.droid.controls.news.NewsListView")]
    public class NewsListView : MvxListViewWithHeader
    {
        public NewsListView(Context context, IAttributeSet attrs)
            : base(context, attrs, new NewsAdapter(context))
        {
            ScrollNearEndLimit = 5;
            ViewCompat.SetNestedScrollingEnabled(this, true);
        }

        public NewsListView(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs, adapter)
        {
            ScrollNearEndLimit = 5;
            ViewCompat.SetNestedScrollingEnabled(this, true);
        }

        /// <summary>
        /// Only children currently attached to the list are checked. Tracking therefore runs for
        /// visible rows, and runs again on each later scroll while they stay visible. Only Video
        /// containers are checked for playback here.
        /// </summary>
        public void HandleVisibleVideos()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var currentChild = GetChildAt(i);
                if (currentChild != null)
                {
                    NewsContainer container = (currentChild as IMvxDataConsumer)?.DataContext as NewsContainer;
                    // The CoordinatorLayout is taken four parents above the row, so the cast
                    // depends on that exact layout nesting.
                    CoordinatorLayout outerCoordUserView = (CoordinatorLayout)currentChild?.Parent?.Parent?.Parent?.Parent;
                    container?.TrackVisitCommand.Execute(null);
                    if (container != null && container.Display == NewsContainer.DisplayType.Video)
                    {
                        DisplayMetrics metrics = this.Context.Resources.DisplayMetrics;
                        int height = metrics.HeightPixels;
                        // For a 1920-pixel-tall screen, 1920 / 100 = 19 in integer math, so
                        // playArea is 76. The band then runs 76 pixels on each side of 960, from
                        // 884 to 1036.
                        int playArea = (height / 100) * 4;
                        int screenMiddleVert = height / 2;
                        int screenMiddleHor = metrics.WidthPixels / 2;
                        int playAreaTop = screenMiddleVert - playArea;
                        int playAreaBottom = screenMiddleVert + playArea;
                        MvxVideoPlayerView view = currentChild.FindViewById<MvxVideoPlayerView>(Resource.Id.player);
                        if (CheckPosition(view, playAreaTop, playAreaBottom, screenMiddleHor, outerCoordUserView))
                        {
                            view.OnBecomeVisible();
                        }
                        else
                        {
                            view.OnBecomeInvisible();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Stores the new offsets after the base handling, then re-evaluates which videos should
        /// play.
        /// </summary>
        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            this.ScrollX = l;
            this.ScrollY = t;
            HandleVisibleVideos();
        }


        /// <summary>
        /// Returns true when either band edge, taken at the horizontal middle of the screen, falls
        /// inside the player's bounds as measured by the CoordinatorLayout.
        /// </summary>
        private bool CheckPosition(Android.Views.View view, int playAreaTop, int playAreaBottom, int screenMiddleHor, CoordinatorLayout coordLay)
        {
            if (coordLay.IsPointInChildBounds(view, screenMiddleHor, playAreaTop) || coordLay.IsPointInChildBounds(view, screenMiddleHor, playAreaBottom))
            {
                return true;
            }
            return false;
        }
    }
}

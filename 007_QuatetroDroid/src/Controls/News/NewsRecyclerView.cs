/*
 * Hosts the news feed in a RecyclerView with both a header and a footer, using
 * NewsItemTemplateSelector to pick row layouts. After every scroll it runs the visit-tracking
 * command of each visible news item. It also starts or stops the player of each visible video/GIF
 * row, depending on whether the player crosses a band around the screen's vertical middle. Item
 * lookup goes through the adapter's GetItem, which shifts positions past the header.
 */
using Android.Content;
using Android.Util;
using Joker.Droid.Controls;
using Quatetro.Droid.Controls.Recycler;
using Quatetro.Droid.Controls.ExoPlayer;
using Quatetro.ViewModels.News;
using Android.Runtime;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using Android.Support.Design.Widget;
using Quatetro.Droid.Views.News;

namespace Quatetro.Droid.Controls.News
{
    [Register("quatetro.droid.controls.news.NewsRecyclerView")]
    internal class NewsRecyclerView : HeaderFooterRecyclerView<NewsView>
    {
        public NewsRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public NewsRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle, new NewsRecyclerAdapter(true,true)) { }
        public NewsRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region public methods
        /// <summary>
        /// Installs the news row template selector before calling the base Init.
        /// </summary>
        public override void Init()
        {
            ItemTemplateSelector = new NewsItemTemplateSelector();
            base.Init();
        }
        #endregion

        #region callbacks

        /// <summary>
        /// The base near-end bookkeeping runs first, then video visibility is updated for the new
        /// scroll position.
        /// </summary>
        public override void OnScrolled(int dx, int dy)
        {
            base.OnScrolled(dx, dy);
            HandleVisibleVideos();
        }

        #endregion

        public void HandleVisibleVideos()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var currentChild = GetChildAt(i);
                if (currentChild != null)
                {
                    // The child's adapter position is turned into an item through the adapter's
                    // GetItem. Positions that yield no NewsContainer are skipped entirely.
                    int position = GetChildAdapterPosition(currentChild);
                    NewsContainer container = Adapter.GetItem(position) as NewsContainer;
                    if(container != null)
                    {
                        container.TrackVisitCommand.Execute(null);

                        // The row's view type, which is its layout id, decides whether this is a
                        // video/GIF row. The container's display type is not used for this.
                        if (GetChildViewHolder(currentChild).ItemViewType == Resource.Layout.NewsVideoGifListItem)
                        {
                            DisplayMetrics metrics = this.Context.Resources.DisplayMetrics;
                            int height = metrics.HeightPixels;
                            // Example for a 1920 x 1080 screen: 1920 / 100 = 19 in integer math,
                            // so playArea is 76. The points tested are then (540, 884) and (540,
                            // 1036).
                            int playArea = (height / 100) * 4;
                            int screenMiddleVert = height / 2;
                            int screenMiddleHor = metrics.WidthPixels / 2;
                            int playAreaTop = screenMiddleVert - playArea;
                            int playAreaBottom = screenMiddleVert + playArea;
                            MvxVideoPlayerView view = currentChild.FindViewById<MvxVideoPlayerView>(Resource.Id.player);
                            // The CoordinatorLayout is taken four parents above the row, so the
                            // cast relies on that exact nesting.
                            CoordinatorLayout outerCoordUserView = (CoordinatorLayout)currentChild?.Parent?.Parent?.Parent?.Parent;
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
        }

        /// <summary>
        /// Returns true when either band edge point lies inside the player's bounds as reported by
        /// the CoordinatorLayout.
        /// </summary>
        private bool CheckPosition(Android.Views.View view, int playAreaTop, int playAreaBottom, int screenMiddleHor, CoordinatorLayout coordLay)
        {
            if(coordLay.IsPointInChildBounds(view, screenMiddleHor, playAreaTop) || coordLay.IsPointInChildBounds(view, screenMiddleHor, playAreaBottom))
            {
                return true;
            }
            return false;
        }
    }
}

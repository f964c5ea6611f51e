/*
 * Turns each NewsContainer in the bound news list into a row whose layout depends on the
 * container's display type, then sizes rows that show a large image or an image gallery. The
 * display type also serves as the Android view type, so recycled rows are only reused for
 * containers of the same kind. Every refresh passes through one NotifyDataSetChanged overload,
 * which also raises DataSetChanged: from the VideoLoading flag, from reassigning the same items
 * source, or from a collection change. GetNewsItem gives positional access to the bound items by
 * walking the enumerable.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Joker.Droid.Controls;
using Joker.Droid.Controls.ListViewWithHeader;
using Quatetro.Droid.Controls.ExoPlayer;
using Quatetro.Droid.Controls.ViewPageIndicator;
using Quatetro.ViewModels.News;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using System;
using System.Collections;
using System.Collections.Specialized;



namespace Quatetro.Droid.Controls.News
{
    public class NewsAdapter : MvxAdapter
    {
        private bool m_VideoLoading = true;
        /// <summary>
        /// Every set triggers a full Reset refresh, even when the value is unchanged, so that all
        /// rows rebind against the flag.
        /// </summary>
        public bool VideoLoading
        {
            get => m_VideoLoading;
            set
            {
                m_VideoLoading = value;
                NotifyDataSetChanged();
            }
        }
        public NewsAdapter(Context context) : base(context) { }
        public NewsAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext) { }

        /// <summary>
        /// Several display types share a layout: Video and GifVideo use the video/GIF row, and
        /// Sticker, SpecialNotice and EventNotification use the notification row. A data context
        /// that is not a NewsContainer, or an unlisted display value, keeps the incoming
        /// templateId.
        /// </summary>
        protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {

            if (dataContext is NewsContainer)
            {
                switch ((dataContext as NewsContainer).Display)
                {
                    case NewsContainer.DisplayType.Separator:
                        templateId = Resource.Layout.NewsSeperatorListItem;
                        break;
                    case NewsContainer.DisplayType.BigImage:
                        templateId = Resource.Layout.NewsSingleImageListItem;
                        break;
                    case NewsContainer.DisplayType.BigImage_List:
                        templateId = Resource.Layout.NewsImageGalleryListItem;
                        break;
                    case NewsContainer.DisplayType.Link:
                        templateId = Resource.Layout.NewsLinkListItem;
                        break;
                    case NewsContainer.DisplayType.Quote:
                        templateId = Resource.Layout.NewsQuoteListItem;
                        break;
                    case NewsContainer.DisplayType.PlainText:
                        templateId = Resource.Layout.NewsPlainTextListItem;
                        break;
                    case NewsContainer.DisplayType.Video:
                    case NewsContainer.DisplayType.GifVideo:
                        templateId = Resource.Layout.NewsVideoGifListItem;
                        break;
                    case NewsContainer.DisplayType.Map:
                        templateId = Resource.Layout.NewsMapListItem;
                        break;
                    case NewsContainer.DisplayType.InfoCollectedPrivately:
                        templateId = Resource.Layout.NewsInfoCollectedPrivatlyListItem;
                        break;
                    case NewsContainer.DisplayType.Sticker:
                    case NewsContainer.DisplayType.SpecialNotice:
                    case NewsContainer.DisplayType.EventNotification:
                        templateId = Resource.Layout.NewsNotificationListItem;
                        break;

                }
            }

            View v;
            // If inflating or binding the chosen layout throws, the error is logged and null is
            // returned in place of a row.
            try
            {
                v = base.GetBindableView(convertView, dataContext, parent, templateId);
            }
            catch (System.Exception)
            {
                Android.Util.Log.Error("MvxInflater", "Catching view inflater error");
                return null;
            }

            // Only the two image layouts are adjusted after inflation; every other case leaves the
            // view as inflated.
            switch ((dataContext as NewsContainer).Display)
            {
                case NewsContainer.DisplayType.BigImage:
                    UniversalImageView selectedimg = v.FindViewById<UniversalImageView>(Resource.Id.NewsImageView);
                    DisplayMetrics metrics = this.Context.Resources.DisplayMetrics;
                    // Taking the shorter screen side keeps the image height the same in portrait
                    // and landscape. For a 1080 x 1920 screen, (1080 - 100) * 3.5 / 4 = 857.5,
                    // which truncates to 857 pixels.
                    int screenWidth = Math.Min(metrics.WidthPixels, metrics.HeightPixels);
                    int cardPadding = 100;
                    double height = 3.5 * (screenWidth - cardPadding) / 4;
                    selectedimg.LayoutParameters.Height = (int)height;
                    break;
                case NewsContainer.DisplayType.BigImage_List:
                    // The gallery gets the same height rule as a single big image. It is reset to
                    // its first page without animation, and the page indicator is attached so its
                    // dots follow the pager.
                    MvxBindableViewPager gallerypager = v.FindViewById<MvxBindableViewPager>(Resource.Id.pager);
                    CirclePageIndicator indicator = v.FindViewById<CirclePageIndicator>(Resource.Id.indicator);
                    DisplayMetrics galmetrics = this.Context.Resources.DisplayMetrics;
                    int galscreenWidth = Math.Min(galmetrics.WidthPixels, galmetrics.HeightPixels);
                    int galcardPadding = 100;
                    double galheight = 3.5 * (galscreenWidth - galcardPadding) / 4;
                    gallerypager.LayoutParameters.Height = (int)galheight;
                    gallerypager.SetCurrentItem(0, false);
                    indicator.SetViewPager(gallerypager);
                    break;
                case NewsContainer.DisplayType.Separator:
                    break;
                case NewsContainer.DisplayType.Link:
                    break;
                case NewsContainer.DisplayType.Quote:
                    break;
                case NewsContainer.DisplayType.PlainText:
                    break;
                case NewsContainer.DisplayType.Video:
                    break;
                case NewsContainer.DisplayType.Map:
                    break;
                case NewsContainer.DisplayType.InfoCollectedPrivately:
                    break;
                case NewsContainer.DisplayType.Sticker:
                    break;
                case NewsContainer.DisplayType.GifVideo:
                    break;
                case NewsContainer.DisplayType.SpecialNotice:
                    break;
                case NewsContainer.DisplayType.EventNotification:
                    break;

            }

            return v;

        }

        /// <summary>
        /// Walks ItemsSource from the start up to the requested index, so each call costs time
        /// proportional to position. Returns null when there is no items source or when the
        /// position is past the end. If the item at that position is not a NewsContainer, the cast
        /// throws.
        /// </summary>
        public NewsContainer GetNewsItem(int position)
        {
            if (ItemsSource != null)
            {
                IEnumerator iterator = ItemsSource.GetEnumerator();
                int currPosition = 0;
                while (iterator.MoveNext())
                {
                    if (currPosition == position)
                    {
                        return (NewsContainer)iterator.Current;
                    }
                    currPosition++;
                }
            }
            return null;
        }

        /// <summary>
        /// There is one view type per DisplayType member. GetItemViewType returns the enum value,
        /// so the members must keep values from zero up to this count minus one.
        /// </summary>
        public override int ViewTypeCount => Enum.GetValues(typeof(NewsContainer.DisplayType)).Length;
        public override int GetItemViewType(int position)
        {
            var obj = GetRawItem(position);
            if (obj != null && obj is NewsContainer)
            {
                return (int)(obj as NewsContainer).Display;
            }
            else
            {
                return 0;
            }
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;
        /// <summary>
        /// Builds a Reset event so that the parameterless refresh also raises DataSetChanged.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);
            DataSetChanged?.Invoke(this, e);
        }
        protected override void SetItemsSource(System.Collections.IEnumerable value)
        {
            // Setting the same collection again only raises a Reset refresh instead of rebinding
            // through the base setter.
            if (ItemsSource == value)
            {
                NotifyDataSetChanged();
            }
            else
            {
                base.SetItemsSource(value);
            }

        }
    }
}

using MvvmCross;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Logging;
using Quatetro.ViewModels.News;
using System;

namespace Quatetro.Droid.Controls.News
{
    /// <summary>
    /// Picks the layout of each news feed row from its display type, with the same mapping as
    /// NewsAdapter. The layout id is the view type, so rows of one layout share recycled holders
    /// and NewsRecyclerView can recognise video rows by their view type.
    /// </summary>
    internal class NewsItemTemplateSelector : MvxTemplateSelector<NewsContainer>
    {
        /// <summary>
        /// The view types HeaderFooterRecyclerAdapter gives its extra first and last rows.
        /// </summary>
        public const int HeaderViewType = -1337;
        public const int FooterViewType = -1338;

        /// <summary>
        /// Item view types are already layout ids; only the header and footer types map to their
        /// layouts.
        /// </summary>
        public override int GetItemLayoutId(int fromViewType)
        {
            switch (fromViewType)
            {
                case HeaderViewType:
                    return Resource.Layout.NewsHeaderListItem;
                case FooterViewType:
                    return Resource.Layout.NewsFooterListItem;
                default:
                    return fromViewType;
            }
        }

        protected override int SelectItemViewType(NewsContainer forItemObject)
        {
            // An unknown display type, or an item that is not a NewsContainer, is logged and gets
            // view type 0.
            int pattern = 0;
            if (forItemObject == null)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Warn("news item is not a NewsContainer");
                return pattern;
            }
            switch (forItemObject.Display)
            {
                case NewsContainer.DisplayType.Separator:
                    pattern = Resource.Layout.NewsSeperatorListItem;
                    break;
                case NewsContainer.DisplayType.BigImage:
                    pattern = Resource.Layout.NewsSingleImageListItem;
                    break;
                case NewsContainer.DisplayType.BigImage_List:
                    pattern = Resource.Layout.NewsImageGalleryListItem;
                    break;
                case NewsContainer.DisplayType.Link:
                    pattern = Resource.Layout.NewsLinkListItem;
                    break;
                case NewsContainer.DisplayType.Quote:
                    pattern = Resource.Layout.NewsQuoteListItem;
                    break;
                case NewsContainer.DisplayType.PlainText:
                    pattern = Resource.Layout.NewsPlainTextListItem;
                    break;
                // Videos and GIFs share one layout.
                case NewsContainer.DisplayType.Video:
                case NewsContainer.DisplayType.GifVideo:
                    pattern = Resource.Layout.NewsVideoGifListItem;
                    break;
                case NewsContainer.DisplayType.Map:
                    pattern = Resource.Layout.NewsMapListItem;
                    break;
                case NewsContainer.DisplayType.InfoCollectedPrivately:
                    pattern = Resource.Layout.NewsInfoCollectedPrivatlyListItem;
                    break;
                // Stickers and both kinds of notification share one layout.
                case NewsContainer.DisplayType.Sticker:
                case NewsContainer.DisplayType.SpecialNotice:
                case NewsContainer.DisplayType.EventNotification:
                    pattern = Resource.Layout.NewsNotificationListItem;
                    break;
                default:
                    Mvx.IoCProvider.Resolve<IMvxLog>().Warn(String.Format("unknown News_Type {0}", forItemObject.Display));
                    break;
            }
            return pattern;
        }
    }
}

/*
 * Maps each news-details item to a layout resource id and uses that id directly as the
 * RecyclerView view type, so GetItemLayoutId just hands the view type back.
 */
using MvvmCross;
using MvvmCross.Binding.Extensions;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using Quatetro.Droid.Controls.Recycler;
using Quatetro.Droid.Views.News;
using Quatetro.ViewModels.News;
using System;

namespace Quatetro.Droid.Controls.News
{
    internal class NewsDetailsItemTemplateSelector : MvxTemplateSelector<NewsDetailsContainer>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        /// <summary>
        /// SingleImage, Video and GifVideo share the image layout. Any other display type logs a
        /// warning and yields 0, and that 0 is then also passed on as the layout id.
        /// </summary>
        protected override int SelectItemViewType(NewsDetailsContainer forItemObject)
        {
            int pattern = 0;
            switch (forItemObject.Display)
            {
                case NewsDetailsContainer.DisplayType.Separator:
                    pattern = Resource.Layout.NewsDetailsSeperatorListItem;
                    break;
                case NewsDetailsContainer.DisplayType.SingleImage:
                case NewsDetailsContainer.DisplayType.Video:
                case NewsDetailsContainer.DisplayType.GifVideo:
                    pattern = Resource.Layout.NewsDetailsImageListItem;
                    break;
                default:
                    Mvx.IoCProvider.Resolve<IMvxLog>().Warn(String.Format("unknown News_Type {0}", forItemObject.Display));
                    break;
            }
            return pattern;
        }
    }
}

/*
 * Wraps one media item of a news container so a list can bind to it. Selecting it reports the
 * entry, the media item and its position to the parent container's view model, and a second
 * command opens a benefits web page whose URL comes from the parent's text source.
 */
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.ViewModels.Animals;
using Quatetro.Utils;
using MvvmCross.Commands;
using System.Windows.Input;
using MvvmCross;

namespace Quatetro.ViewModels.News
{
    public class NewsMediaContainer
    {
        public NewsMedia BaseNewsMedia { get; }
        public NewsContainer ParentContainer { get; }
        public bool ShowPremiumHint { get; internal set; }

        public NewsMediaContainer(NewsContainer parentContainer, NewsMedia baseNewsMedia)
        {
            ParentContainer = parentContainer;
            BaseNewsMedia = baseNewsMedia;
        }

        public ICommand SelectMediaCommand
        {
            get => new MvxCommand(() =>
            {
                // The position is found when the command runs, by searching the entry's media list
                // for this item.
                var index = ParentContainer.BaseEntity.News_Media.IndexOf(BaseNewsMedia);
                ParentContainer.ParentViewModel.SelectNewsMedia(ParentContainer.BaseEntity, BaseNewsMedia, index);
            });
        }
        public ICommand OpenBenefitsCommand
        {
            get => new MvxCommand(() => Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(ParentContainer.GlobalTextSource.GetText("url_wd_benefits")));
        }
    }

}

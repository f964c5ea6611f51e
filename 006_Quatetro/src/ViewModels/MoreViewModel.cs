/*
 * Builds the fixed "More" menu and turns taps on its entries into navigation. LoadData fills the
 * list once with these rows: the profile row, using the saved user name and image, a header, then
 * Favorites and Settings. These are followed by an optional Become Premium row, Imprint, and
 * finally a version row. Each MoreItem keeps a weak reference back to this view model and sends
 * its own command to OnItemSelected, the same handler that SelectItemCommand calls.
 */
using Enigma.Helpers;
using Quatetro.Domains;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Quatetro.ViewModels
{
  public class MoreViewModel : BaseViewModel
  {
    public List<MoreItem> MoreItems
    {
      get
      {
        return m_MoreItems;
      }
      set
      {
        m_MoreItems = value;
        RaisePropertyChanged(() => MoreItems);
      }
    }
    /// <summary>
    /// Each read creates a new command instance.
    /// </summary>
    public ICommand SelectItemCommand
    {
      get
      {
        return new MvxCommand<MoreItem>((moreItem) =>
        {
          OnItemSelected(moreItem);
        });
      }
    }

    private List<MoreItem> m_MoreItems = new List<MoreItem>();

    public MoreViewModel()
    {

    }

    public override void LoadData(bool IgnoreCache)
    {
      // The list is built only once per instance; later calls return early, even when IgnoreCache
      // is true.
      if (this.MoreItems.Count != 0)
        return;

      this.MoreItems = new List<MoreItem>()
            {
                new MoreItem(this, MoreItem.MoreDisplayType.ProfileInfo, MoreItem.MoreClickActionType.ProfileInfo, Enigma.Helpers.Settings.UserName){UserImageURL = Enigma.Helpers.Settings.UserImage},
                new MoreItem(this, MoreItem.MoreDisplayType.Header, MoreItem.MoreClickActionType.None, this.TextSource.GetText("item_header_info")),
                new MoreItem(this, MoreItem.MoreDisplayType.NormalItem, MoreItem.MoreClickActionType.Favorites, this.TextSource.GetText("item_favorites")),
                new MoreItem(this, MoreItem.MoreDisplayType.NormalItem, MoreItem.MoreClickActionType.Settings, this.TextSource.GetText("item_settings")),
                new MoreItem(this, MoreItem.MoreDisplayType.NormalItem, MoreItem.MoreClickActionType.Imprint, this.TextSource.GetText("item_imprint")),
            };

      // Index 4 places the row after profile (0), header (1), Favorites (2) and Settings (3),
      // which puts it just before Imprint. The row is added only when CheckRole(Premium, Lower) is
      // true.
      if (RoleHelper.CheckRole(Member.AccountTypes.Premium, RoleHelper.Comparison.Lower))
        this.MoreItems.Insert(4, new MoreItem(this, MoreItem.MoreDisplayType.NormalItem, MoreItem.MoreClickActionType.BecomePremium, this.TextSource.GetText("item_become_premium")));

      // The item_version text is used as a format string with the app version as argument {0}. The
      // version row is always added last.
      this.MoreItems.Add(new MoreItem(this, MoreItem.MoreDisplayType.NormalItem, MoreItem.MoreClickActionType.Version, string.Format(this.TextSource.GetText("item_version"), Quatetro.Utils.Settings.AppVersion.ToString())));

      // Insert and Add change the list without notifying, so the property change is raised here.
      this.RaisePropertyChanged(() => MoreItems);
    }

    /// <summary>
    /// None, TrackingDog and Version have no case, so tapping those rows does nothing. The Event
    /// case exists, but LoadData never adds an Event row.
    /// </summary>
    private async void OnItemSelected(MoreItem ClickedItem)
    {
      switch (ClickedItem.More_ClickAction_Type)
      {
        case MoreItem.MoreClickActionType.ProfileInfo:
          await this.NavigationService.Navigate<Members.ProfileViewModel>();
          break;
        case MoreItem.MoreClickActionType.Settings:
          await this.NavigationService.Navigate<SettingsViewModel>();
          break;
        case MoreItem.MoreClickActionType.Imprint:
          await this.NavigationService.Navigate<ImprintViewModel, ImprintViewModel.InitParameter>(new ImprintViewModel.InitParameter
          {
            FromMoreMenu = true
          });
          break;
        case MoreItem.MoreClickActionType.Favorites:
          await this.NavigationService.Navigate<Favorites.FavoriteViewModel>();
          break;
        case MoreItem.MoreClickActionType.Event:
          await this.NavigationService.Navigate<Results.EventViewModel>();
          break;
        case MoreItem.MoreClickActionType.BecomePremium:
          // This case opens a web page through the resolved ICommonActionService instead of
          // navigating to a view model.
          Mvx.IoCProvider.Resolve<Services.ICommonActionService>().ShowWebPage(this.GlobalTextSource.GetText("url_wd_benefits"));
          break;
      }
    }

    public class MoreItem
    {
      public enum MoreDisplayType
      {
        Header,
        ProfileInfo,
        NormalItem,
        Outer
      }
      public enum MoreClickActionType
      {
        None,
        ProfileInfo,
        Settings,
        Imprint,
        TrackingDog,
        Favorites,
        Event,
        BecomePremium,
        Version
      }

      /// <summary>
      /// A weak reference, so the items do not keep the view model alive.
      /// </summary>
      private WeakReference<MoreViewModel> m_ParentViewModel;

      public MoreDisplayType More_Display_Type { get; private set; }

      public MoreClickActionType More_ClickAction_Type { get; private set; }

      public ICommand SelectItemCommand
      {
        get
        {
          return new MvxCommand(OnItemSelected);
        }
      }

      public string Title { get; private set; }

      public string UserImageURL { get; set; }

      /// <summary>
      /// Returns null when no reference exists or the view model has been collected.
      /// </summary>
      public MoreViewModel ParentViewModel
      {
        get
        {
          MoreViewModel ViewModel;
          if (m_ParentViewModel != null && m_ParentViewModel.TryGetTarget(out ViewModel))
            return ViewModel;
          return null;
        }
      }

      public MoreItem(MoreViewModel Parent_ViewModel, MoreDisplayType more_display_type, MoreClickActionType more_clickaction_type, string title)
      {
        m_ParentViewModel = new WeakReference<MoreViewModel>(Parent_ViewModel);
        this.More_Display_Type = more_display_type;
        this.More_ClickAction_Type = more_clickaction_type;
        this.Title = title;
      }

      /// <summary>
      /// Calls the parent's private handler, which a nested class is allowed to reach.
      /// </summary>
      private void OnItemSelected()
      {
        ParentViewModel.OnItemSelected(this);
      }
    }
  }
}

/*
 * Base activity for screens that share the bottom paw menu of five tabs, each tied to a view model
 * type. OnCreate subscribes to badge messages, lets subclasses find their scroll container, builds
 * the tabs and bindings, and then calls Init. Init re-highlights the tab remembered in
 * IGlobalWorkflowService and restores or resets the scroll position. Tab taps navigate through the
 * view model's NavigationService, while programmatic selection clears m_Processing_OnTabChange
 * around Select so the listener does not navigate again. OnPause writes the current tab screen's
 * view model type back to the workflow store for the next screen to read.
 */
using Android.App;
using Android.Gms.Iid;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content;
using System.Collections.Generic;
using MvvmCross.Binding.BindingContext;
using Quatetro.ViewModels.Common;
using Quatetro.Droid.Controls.PawMenu;
using System.Linq;
using System;
using Quatetro.Services;
using Quatetro.Services.Workflow;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using MvvmCross.IoC;

namespace Quatetro.Droid.Views
{
    internal class PawMenuBaseView<T> : CommonHostView,
                                                TabLayout.IOnTabSelectedListener where T : BaseViewModel
    {
        protected const string SavedTabIndexStateKey = "__savedTabIndex";
        /// <summary>
        /// Maps each tab object to its TabInfo. AddTabs fills it once, and the tab listener
        /// callbacks look entries up in it.
        /// </summary>
        protected readonly Dictionary<TabLayout.Tab, TabInfo> m_lookup = new Dictionary<TabLayout.Tab, TabInfo>();
        /// <summary>
        /// This field is static inside a generic class, so each closed type such as
        /// PawMenuBaseView&lt;MainViewModel&gt; keeps its own current tab, shared by all instances
        /// of that type.
        /// </summary>
        protected static TabInfo m_currentTab;
        /// <summary>
        /// When false, OnTabSelected and OnTabReselected return without navigating. It starts true,
        /// so user taps navigate by default.
        /// </summary>
        protected bool m_Processing_OnTabChange = true;
        /// <summary>
        /// Kept in a field because an MvvmCross messenger subscription stays alive only while its
        /// token is referenced.
        /// </summary>
        private MvxSubscriptionToken m_Token;
        protected ViewGroup ScrollView;
        private PawMenu m_PawMenu;

        public PawMenu PawMenu
        {
            get { return m_PawMenu; }
            set { m_PawMenu = value; }
        }

        public new T ViewModel
        {
            get { return (T)base.ViewModel; }
            set { base.ViewModel = value;}
        }
        
        /// <summary>
        /// Binding target: a true value from the view model triggers OnBackPressed, and the getter
        /// always returns false.
        /// </summary>
        public bool NavBack
        {
            set
            {
                if (value == true)
                {
                    OnBackPressed();
                }
            }
            get
            {
                return false;
            }
        }
        
        public PawMenuBaseView(int LayoutID) : base(LayoutID)
        {
           
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            //incoming message handling
            m_Token = messenger.SubscribeOnThreadPoolThread<BadgeMessage>(OnBadgeMessageReceived);
            
            // Order matters: FindScrollView must set ScrollView and InitializeNavBar must fill
            // m_lookup before Init reads both.
            FindScrollView();
            InitializeNavBar();
            Init(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();

            try
            {
                Mvx.IoCProvider.ConstructAndRegisterSingleton<Plugin.Toasts.IToastNotificator, Plugin.Toasts.ToastNotification>();
                Plugin.Toasts.ToastNotification.Init(this);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<Joker.Utils.IErrorApplicationObject>().ReportException(new Exception("error while registration of toast notificator", ex));
            }
        }

        protected virtual void FindScrollView()
        {

        }

        /// <summary>
        /// Returns early, leaving no tab selected and the scroll untouched, when the workflow store
        /// has no "__currentTab" item or its data is not a Type.
        /// </summary>
        protected virtual void Init(Bundle savedInstanceState)
        {
            Type type = null;
            var globalWorkflowService = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
            if (globalWorkflowService.HasItemFrom("__currentTab"))
            {
                type = globalWorkflowService.ReadItem<Type>("__currentTab").Data as Type;
            }

            if (type == null)
            {
                return;
            }
            m_Processing_OnTabChange = false;
            // First throws InvalidOperationException if no tab has the stored type. OnPause stores
            // only the five tab view model types, and AddTabs creates a tab for each of them.
            m_currentTab = m_lookup.Where(o => o.Value.ViewModelType == type).First().Value;
            m_currentTab.Tab.Select();
            m_Processing_OnTabChange = true;
            if (savedInstanceState != null && this.ScrollView != null)
            {
                // Posted so the scroll is applied after layout. GetInt yields 0 for a missing key,
                // so a bundle without saved positions scrolls to the origin.
                this.ScrollView.Post(() =>
                {
                    this.ScrollView.ScrollTo(savedInstanceState.GetInt("__scrollPosX"),
                        savedInstanceState.GetInt("__scrollPosY"));
                });
            }
            else
            {
                if (this.ScrollView != null)
                {
                    this.ScrollView.Post(() =>
                    {
                        // Without a saved state bundle the screen always starts scrolled to the
                        // top.
                        this.ScrollView.ScrollTo(0, 0);
                    });
                }
            }
        }

        /// <summary>
        /// Highlights this screen's own tab with the listener muted, so it does not navigate again.
        /// </summary>
        protected void SelectOwnTab()
        {
            m_Processing_OnTabChange = false;
            // First throws InvalidOperationException when T has no tab, for example when T is
            // MainViewModel.
            m_currentTab = m_lookup.Values.First(o => o.ViewModelType == typeof(T));
            m_currentTab.Tab.Select();
            m_Processing_OnTabChange = true;
        }

        private void InitializeNavBar()
        {
            PawMenu = FindViewById<PawMenu>(Resource.Id.pawmenu_main);
            AddTabs();
            PawMenu.TabLayout.SetOnTabSelectedListener(this);
            Title = ViewModel.Title;
            var set = this.CreateBindingSet<PawMenuBaseView<T>, T>();
            // Badge counts reach the menu in two steps: a BadgeMessage sets ViewModel.BadgeValues,
            // and this binding then copies the values to PawMenu.
            set.Bind(PawMenu).For(v => v.BadgeValues).To(vm => vm.BadgeValues);
            set.Bind(this).For(obj => obj.Title).To(vm => vm.Title);
            set.Bind(this).For(v => v.NavBack).To(vm => vm.NavBack);
            set.Apply();
        }

        private void OnBadgeMessageReceived(BadgeMessage message)
        {
            // Runs on a thread-pool thread because of SubscribeOnThreadPoolThread; the menu itself
            // is updated only through the BadgeValues binding.
            ViewModel.BadgeValues = message.BadgeValues;
        }

        /// <summary>
        /// Reselecting the current tab navigates to its view model again, exactly as OnTabSelected
        /// does.
        /// </summary>
        public virtual void OnTabReselected(TabLayout.Tab p0)
        {
            if (!m_Processing_OnTabChange) return;
            m_currentTab = m_lookup[p0];
            ViewModel.NavigationService.Navigate(m_currentTab.ViewModelType);
        }

        public virtual void OnTabSelected(TabLayout.Tab p0)
        {
            if (!m_Processing_OnTabChange) return;
            m_currentTab = m_lookup[p0];
            ViewModel.NavigationService.Navigate(m_currentTab.ViewModelType);
        }

        public void OnTabUnselected(TabLayout.Tab p0)
        {
           
        }

        /// <summary>
        /// Creates the five tabs in display order. Each title comes from ILangService under the
        /// "title" key of that view model's name.
        /// </summary>
        private void AddTabs()
        {
            var langService = Mvx.IoCProvider.Resolve<ILangService>();
            AddTab(GetTag_From_ViewModelType<ViewModels.News.NewsViewModel>(), langService.GetText("title", "NewsViewModel", "Quatetro"), typeof(ViewModels.News.NewsViewModel), Resource.Drawable.elements241square);
            AddTab(GetTag_From_ViewModelType<ViewModels.Contacts.ContactViewModel>(), langService.GetText("title", "ContactViewModel", "Quatetro"), typeof(ViewModels.Contacts.ContactViewModel), Resource.Drawable.elements237phone);
            AddTab(GetTag_From_ViewModelType<ViewModels.Radar.RadarViewModel>(), langService.GetText("title", "RadarViewModel", "Quatetro"), typeof(ViewModels.Radar.RadarViewModel), Resource.Drawable.elements242paw);
            AddTab(GetTag_From_ViewModelType<ViewModels.WebPdf.PdfOverviewViewModel>(), langService.GetText("title", "PdfOverviewViewModel", "Quatetro"), typeof(ViewModels.WebPdf.PdfOverviewViewModel), Resource.Drawable._082bookmarkribbon);
            AddTab(GetTag_From_ViewModelType<ViewModels.MoreViewModel>(), langService.GetText("title", "MoreViewModel", "Quatetro"), typeof(ViewModels.MoreViewModel), Resource.Drawable.elements238information);
        }

        private void AddTab(string tagAndSpecName, string tabName, Type ViewModelType, int drawableID)
        {
            View tabView = LayoutInflater.From(this).Inflate(Resource.Layout.view_paw_menu_item, null);
            var text = tabView.FindViewById<TextView>(Resource.Id.pmi_text);
            text.SetText(tabName, TextView.BufferType.Normal);
            var image = tabView.FindViewById<ImageView>(Resource.Id.pmi_image);
            Android.Content.Res.ColorStateList colors = null;
            Android.Graphics.Drawables.Drawable drawable = null;
            // The PdfOverview tab uses the focused color list for both its text and its icon tint;
            // every other tab uses the normal color list.
            if (ViewModelType == typeof(ViewModels.WebPdf.PdfOverviewViewModel))
            {
                text.SetTextColor(Resources.GetColorStateList(Resource.Color.remote_description_label_text_color_focused));
                colors = Resources.GetColorStateList(Resource.Color.remote_description_label_text_color_focused);
                // Wrapping the drawable lets DrawableCompat apply the tint list on older API
                // levels as well.
                drawable = DrawableCompat.Wrap(Resources.GetDrawable(drawableID));
                DrawableCompat.SetTintList(drawable, colors);
                image.SetImageDrawable(drawable);
            }
            else
            {
                text.SetTextColor(Resources.GetColorStateList(Resource.Color.remote_description_label_text_color));
                colors = Resources.GetColorStateList(Resource.Color.remote_description_label_text_color);
                drawable = DrawableCompat.Wrap(Resources.GetDrawable(drawableID));
                DrawableCompat.SetTintList(drawable, colors);
                image.SetImageDrawable(drawable);
            }
            TabLayout.Tab m_tab = m_PawMenu.TabLayout.NewTab().SetCustomView(tabView);
            TabInfo m_Info = new TabInfo(m_tab, ViewModelType);
            m_PawMenu.TabLayout.AddTab(m_tab);
            // The PdfOverview tab also hides its separator view.
            if (ViewModelType == typeof(ViewModels.WebPdf.PdfOverviewViewModel))
                tabView.FindViewById(Resource.Id.pmi_seperator).Visibility = ViewStates.Gone;
            // Dictionary.Add throws on a duplicate key, but the tab passed here is always a newly
            // created object.
            m_lookup.Add(m_Info.Tab, m_Info);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (outState != null)
            {
                if (ScrollView != null)
                {
                    outState.PutInt("__scrollPosY", ScrollView.ScrollY);
                    outState.PutInt("__scrollPosX", ScrollView.ScrollX);
                }

                if (m_currentTab != null)
                {
                    // Stores the view model type's Name, for example "ContactViewModel", under
                    // SavedTabIndexStateKey.
                    outState.PutString(SavedTabIndexStateKey, m_currentTab.ViewModelType.Name);
                }
            }

            base.OnSaveInstanceState(outState);
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Only the five tab screens record themselves. A host such as MainView, whose T is
            // MainViewModel, leaves the stored tab unchanged. For example, pausing the Contacts
            // screen stores ContactViewModel, so the next screen's Init selects the Contacts tab.
            if (typeof(T) == typeof(ViewModels.News.NewsViewModel) ||
                typeof(T) == typeof(ViewModels.Contacts.ContactViewModel) ||
                typeof(T) == typeof(ViewModels.Radar.RadarViewModel) ||
                typeof(T) == typeof(ViewModels.WebPdf.PdfOverviewViewModel) ||
                typeof(T) == typeof(ViewModels.MoreViewModel))
            {
                Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem<Type>
                    ("__currentTab", new Quatetro.Services.Workflow.WorkflowItem<Type>("Tab", typeof(T)));
            }
        }

        /// <summary>
        /// Pairs a tab with the view model type it navigates to; both values are fixed at
        /// construction.
        /// </summary>
        protected class TabInfo
        {
            public TabInfo(TabLayout.Tab tab, Type viewModelType)
            {
                Tab = tab;
                ViewModelType = viewModelType;
            }

            public TabLayout.Tab Tab { get; private set; }
            public Type ViewModelType { get; private set; }
        }
    }
}

/*
 * Provides a shared base for MvvmCross fragments whose view model derives from BaseViewModel. It
 * loads the view model before the view is built and binds the hosting activity's title to the view
 * model's Title. It also keeps the scroll offset of an optional ScrollView across pause, resume
 * and saved state, and subclasses must assign ScrollView in OnCreateView for that to work. On
 * resume the host is told about the view model if it is a CommonHostView, and the view model's
 * workflow runs. Setting ShowPremiumHint true opens a premium hint dialog, which is hidden again
 * on pause.
 */
namespace Quatetro.Droid.Fragments
{
	using Android.OS;
	using Android.Views;
	using Android.Content;
	using Android.Content.Res;
	using Quatetro.ViewModels.Common;
	using Quatetro.ViewModels;
	using MvvmCross.Logging;
	using MvvmCross;
	using Quatetro.Services;
	using MvvmCross.Platforms.Android.Binding.BindingContext;
	using MvvmCross.Base;
	using MvvmCross.Commands;
	using MvvmCross.Binding.BindingContext;
	using Joker;
	using MvvmCross.Platforms.Android.Core;
    using MvvmCross.ViewModels;
	using Quatetro.Droid.Controls.PawMenu;
	using Joker.Droid.Dialog;

	public abstract class BaseFragment<T> : MvvmCross.Droid.Support.V4.MvxFragment<T> where T : BaseViewModel
    {
        /// <summary>
        /// Offset captured in OnPause and reapplied in OnViewCreated; stays 0 until the first pause
        /// with a ScrollView, so the first display scrolls to the top.
        /// </summary>
        protected int LastScrollPosX = 0;
        protected int LastScrollPosY = 0;
        /// <summary>
        /// Subclasses set this in OnCreateView; every scroll save and restore step in this class
        /// skips itself while it is null.
        /// </summary>
        protected ViewGroup ScrollView;
        private PawMenu m_Menu;
		/// <summary>
		/// Kept so OnPause can hide the dialog; null when no hint is open.
		/// </summary>
		private BindableAlertDialog m_PremiumHintDlg;

        private bool m_ShowPremiumHint = false;
        /// <summary>
        /// Setting true opens a new dialog every time, even if one is already visible; setting
        /// false only records the value and does not close an open dialog.
        /// </summary>
        public bool ShowPremiumHint
        {
            get
            {
                return m_ShowPremiumHint;
            }
            set
            {
                m_ShowPremiumHint = value;
                if (value)
                {
                    ShowPremiumDialog();
                }
            }
        }

        /// <summary>
        /// Binding target for the view model's Title; reads as an empty string and ignores writes
        /// while the fragment has no activity.
        /// </summary>
        public string ActivityTitle
        {
            get
            {
                if (Activity == null)
                {
                    return "";
                }
                return Activity.Title;
            }
            set
            {
                if (Activity != null)
                {
                    Activity.Title = value;
                }
            }
        }
        public BaseFragment() : base()
        {
            // Lets the fragment add items to the activity's options menu.
            this.HasOptionsMenu = true;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // Runs before the base call so ViewModel is already set when base view creation and
            // SetTitleBinding read it.
            LocateViewModel();
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetTitleBinding();
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (ScrollView != null)
            {
                // Posted so the scroll runs after layout, when the view has content to scroll
                // over.
                ScrollView.Post(() =>
                {
                    ScrollView.ScrollTo(LastScrollPosX, LastScrollPosY);
                    Mvx.IoCProvider.Resolve<IMvxLog>().Trace(string.Format("{0}, {1}, {2}", GetType().Name, LastScrollPosX, LastScrollPosY));
                });
            }
            // Queued after the post above, so when a saved bundle exists its offsets are applied
            // last and win; missing keys read as 0.
            if (savedInstanceState != null && ScrollView != null)
            {
                ScrollView.Post(() =>
                {
                    ScrollView.ScrollTo(savedInstanceState.GetInt("__scrollPosX"),
                        savedInstanceState.GetInt("__scrollPosY"));
                    Mvx.IoCProvider.Resolve<IMvxLog>().Trace(string.Format("{0}, {1}, {2}", GetType().Name, savedInstanceState.GetInt("__scrollPosX"), savedInstanceState.GetInt("__scrollPosY")));
                });
            }
        }
        public override void OnPause()
        {
            // Hides and drops the hint dialog so it does not outlive the visible fragment;
            // ShowPremiumHint keeps its value.
            if (m_PremiumHintDlg != null)
            {
                m_PremiumHintDlg.Visible = false;
                m_PremiumHintDlg = null;
            }
            base.OnPause();
            if (ScrollView != null)
            {
                // Captured after base.OnPause while the view still exists, for the next
                // OnViewCreated.
                LastScrollPosX = ScrollView.ScrollX;
                LastScrollPosY = ScrollView.ScrollY;
            }
        }
        public override void OnSaveInstanceState(Bundle outState)
        {
            // Keys match those read back in OnViewCreated.
            if (ScrollView != null && outState != null)
            {
                outState.PutInt("__scrollPosY", ScrollView.ScrollY);
                outState.PutInt("__scrollPosX", ScrollView.ScrollX);
            }
            base.OnSaveInstanceState(outState);
        }
        public override void OnResume()
        {
            base.OnResume();
            if (ViewModel != null)
            {
                // Only a CommonHostView host is told which view model resumed; other activities
                // are skipped.
                if (Activity is Quatetro.Droid.Views.CommonHostView)
                {
                    (Activity as Quatetro.Droid.Views.CommonHostView).Fragment_Resumed(ViewModel);
                }
                ViewModel.HandleWorkflow();
            }
        }
        private void ShowPremiumDialog()
        {
            // All texts come from the global text source and are empty when ViewModel is null. The
            // first button only closes the dialog, and the second opens a web page whose address
            // is read from a text key.
            m_PremiumHintDlg = new BindableAlertDialog(Activity.SupportFragmentManager,
                    GetTextGlobal("dlg_premium_hint_title"),
                    GetTextGlobal("dlg_premium_hint_message"),
                    GetTextGlobal("dlg_ok"),
                    GetTextGlobal("dlg_more"),
                    new MvxCommand(() => 
                    { }), 
                    new MvxCommand(() =>
                    {
                        Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(this.GetTextGlobal("url_wd_benefits"));
                    }));
            m_PremiumHintDlg.Visible = true;
        }
        private void SetTitleBinding()
        {
            if (Activity != null && ViewModel != null)
            {
                // Copies the current title at once, then the binding updates ActivityTitle from
                // vm.Title.
                Activity.Title = ViewModel.Title;
                this.CreateBinding().For(obj => obj.ActivityTitle).To<BaseViewModel>(vm => vm.Title).Apply();
            }
        }
        public virtual void LocateViewModel()
        {
            // Loads only when no view model has been set already; an existing one is kept.
            if (ViewModel == null)
            {
                var loader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
                IMvxBundle bundle = null;
                IMvxSavedStateConverter saver;
                // Without a registered saved-state converter the bundle stays null and the view
                // model loads without saved state.
                if (Mvx.IoCProvider.TryResolve(out saver))
                {
                    bundle = saver.Read(Arguments);
                }
                ViewModel = (T)loader.LoadViewModel(new MvxViewModelRequest(typeof(T), null, null), bundle, null);
            }
        }
        /// <summary>
        /// Both text lookups return an empty string when no view model is loaded; GetText uses the
        /// view model's own text source and GetTextGlobal the shared one.
        /// </summary>
        public string GetText(string LangKey)
        {
            if (ViewModel == null)
            {
                return string.Empty;
            }
            return ViewModel.TextSource.GetText(LangKey);
        }
        public string GetTextGlobal(string LangKey)
        {
            if (ViewModel == null)
            {
                return string.Empty;
            }
            return ViewModel.GlobalTextSource.GetText(LangKey);
        }
    }
}

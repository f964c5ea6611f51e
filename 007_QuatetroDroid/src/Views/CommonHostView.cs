/*
 * Base activity for MvvmCross AppCompat screens: it inflates the layout given to its constructor,
 * installs an optional toolbar with an up button, and records the display orientation and size
 * class on the shared App object on every resume. Permission checks pass grant results from the
 * system callback to CommonPermissionBridge so an awaiting HasPermission can finish. Bindable
 * properties let a view model open the premium hint dialog or force the options menu to be
 * rebuilt. Text lookups go through the bound BaseViewModel's text sources.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Java.Interop;
using Quatetro;
using Quatetro.Droid.Utils.Threading;
using Quatetro.Services;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.ViewModels;
using Android.Content.Res;
using Joker.Droid.Dialog;
using System.Windows.Input;
using Android.Webkit;

namespace Quatetro.Droid.Views
{
    internal abstract class CommonHostView : MvxAppCompatActivity
    {
        private int m_LayoutResID;
        protected int m_PermissionRequestCode;

        /// <summary>
        /// Only one dialog reference is held; OnPause hides it and clears the reference.
        /// </summary>
        private BindableAlertDialog m_PremiumHintDlg = null;
        private bool m_ShowPremiumHint = false;

        /// <summary>
        /// Setting true builds and shows a new dialog each time; setting false only stores the flag
        /// and does not close an open dialog.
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
        /// Write-only binding trigger: the getter hands out a fresh object, and any non-null value
        /// written rebuilds the options menu.
        /// </summary>
        public object InvalidateOptionMenu_Trigger
        {
            get
            {
                return new object();
            }

            set
            {
                if (value == null) // Reminder: We don't want, that the ViewModel is able to retrieve a value and it doesnt make sense, that this bindable is able to be write and read.
                {
                    return;
                }

                InvalidateOptionsMenu();
            }
        }

        public CommonHostView(int LayoutResID)
            : base()
        {
            m_LayoutResID = LayoutResID;
        }

        /// <summary>
        /// An empty array passes the All check and returns true without asking. Otherwise the
        /// result comes from the bridge's DispatchRequest task.
        /// </summary>
        public async Task<bool> HasPermission(string[] permissions)
        {
            bool AllHaveBeenGiven = permissions.All(r => ContextCompat.CheckSelfPermission(Android.App.Application.Context, r) == Permission.Granted);

            if (AllHaveBeenGiven)
            {
                return true;
            }

            return await CommonPermissionBridge.Instance.DispatchRequest();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Plugin.Permissions gets every result first, so its own pending requests still
            // finish.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == m_PermissionRequestCode)
            {
                // An empty result array, as with a cancelled request, counts as denied rather than
                // granted.
                bool GrantResult = grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted);
                CommonPermissionBridge.Instance.OnRequestResult(GrantResult);
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set before FindViewById can locate the toolbar.
            SetContentView(m_LayoutResID);

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            // A layout without a toolbar view keeps the default action bar setup.
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The configuration can change between resumes, so both values are recomputed here
            // rather than once in OnCreate.
            Quatetro.App.Display_Orientation = (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape) ? Quatetro.App.DisplayOrientation.Landscape : Quatetro.App.DisplayOrientation.Portrait;
            Quatetro.App.Display_Size = (IsTablet(this)) ? Quatetro.App.DisplaySize.Tablet : Quatetro.App.DisplaySize.Phone;
        }

        protected override void OnPause()
        {
            if (m_PremiumHintDlg != null)
            {
                m_PremiumHintDlg.Visible = false;
                m_PremiumHintDlg = null;
            }

            base.OnPause();
        }

        public static bool IsTablet(Context context)
        {
            // Masks out the screen size bits. Normal (2) is below Large (3), so it counts as a
            // phone; Large and XLarge (4) count as tablets.
            return (context.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask) >= ScreenLayout.SizeLarge;
        }

        /// <summary>
        /// Empty hook; derived activities can override it to react when a fragment's view model
        /// resumes.
        /// </summary>
        public virtual void Fragment_Resumed(IMvxViewModel ChildViewModel)
        {

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's up arrow acts like the back button. Other items return false without
            // calling the base class.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            else
            {
                return false;
            }
        }

        protected string GetTag_From_ViewModelType(Type FragmentType)
        {
            // A type named MainViewModel gives "MainViewModel_Tag", so the same view model type
            // always maps to the same fragment tag.
            return FragmentType.Name + "_Tag";
        }

        protected string GetTag_From_ViewModelType<FragmentType>()
            where FragmentType : BaseViewModel
        {
            return GetTag_From_ViewModelType(typeof(FragmentType));
        }

        private void ShowPremiumDialog()
        {
            // All texts come from GetTextGlobal, so they are empty strings if no view model is
            // bound yet.
            m_PremiumHintDlg = new BindableAlertDialog(SupportFragmentManager, GetTextGlobal("dlg_premium_hint_title"), GetTextGlobal("dlg_premium_hint_message"), GetTextGlobal("dlg_ok"), GetTextGlobal("dlg_more"),
                    new MvxCommand(() => //OK
                    {

                    }),
                    new MvxCommand(() => //Web
                    {
                        Mvx.IoCProvider.Resolve<ICommonActionService>().ShowWebPage(GetTextGlobal("url_wd_benefits"));
                    }))
            {
                Visible = true
            };
        }

        public string GetText(string LangKey)
        {
            if (ViewModel == null)
            {
                // Returns an empty string rather than failing when the activity has no view model
                // yet.
                return string.Empty;
            }

            return (ViewModel as BaseViewModel).TextSource.GetText(LangKey);
        }

        public string GetTextGlobal(string LangKey)
        {
            if (ViewModel == null)
            {
                return string.Empty;
            }

            return (ViewModel as BaseViewModel).GlobalTextSource.GetText(LangKey);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
        }

        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            base.OnTrimMemory(level);
        }
    }
}

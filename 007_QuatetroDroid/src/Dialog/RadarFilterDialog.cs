/*
 * Full-width, dimmed overlay dialog that shows a radar member filter as a left container whose
 * width grows with the chosen value, next to member-count and radius labels. The constructor and
 * SetValue store the value shifted up by one. OnCreateView inflates the layout, looks up the views
 * and the language service in Init, and then draws the current state. SetValue may be called
 * before or after the view exists: before, it only stores the values; after, it redraws
 * immediately.
 */
using System;

using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

using Android.Graphics;
using Android.Content.Res;

using Java.Lang;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using Quatetro.Droid.Global;
using MethodInvoker = Java.Lang.Object;

using MvvmCross.Commands;
using MvvmCross;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;

using Java.IO;
using Java.Util;
using Joker.Droid.Dialog;
using Android.Support.V4.App;
using Quatetro.Services;
using Quatetro.Droid.Utils;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using static Android.Support.V4.View.ViewPager;

namespace Quatetro.Droid.Dialog
{
    public class RadarFilterDialog : Android.Support.V4.App.DialogFragment
    {
        private View m_View;
        /// <summary>
        /// Stored one higher than the value passed in, so a zero-based value of 0 shows as one
        /// member and one width step.
        /// </summary>
        int m_Value;
        private RelativeLayout m_ContainerLeft;
        private RelativeLayout m_ContainerRight;

        private int m_ScreenWidthInDp;
        private int m_LeftcontainerWidth;
        private TextView m_tvDisLeft;
        private TextView m_tvDisRight;

        private TextView m_tvMembersLeft;
        private TextView m_tvMembersRight;
        private TextView m_tvDistanceLeft;
        private TextView m_tvDistanceRight;

        private LinearLayout m_LlTvLeft;
        private LinearLayout m_LlTvRight;

        private string m_Radius;

        private ILangService m_LangService;
        /// <summary>
        /// Starts at 1 so that a draw before SetValue divides by one.
        /// </summary>
        int m_MaxValue = 1;
        public RadarFilterDialog(int value)
        {
            m_Value = value + 1;
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

            m_View = inflater.Inflate(Resource.Layout.dialog_radar_filter, container, false);
            Init();

            ChangeWidthBlackTransparentArea();
			return m_View;
		}

		public override void OnStart()
		{
            base.OnStart();
            Android.Views.Window window = Dialog.Window;
            WindowManagerLayoutParams windowParams = window.Attributes;
            // Dims whatever lies behind the dialog by ConstantsDroid.ALPHA_MIN; assigning the
            // attributes back to the window is what applies the change.
            windowParams.DimAmount = ConstantsDroid.ALPHA_MIN;
            windowParams.Flags |= WindowManagerFlags.DimBehind;
            window.Attributes = windowParams;
        }

		public override void OnResume()
		{
			base.OnResume();

            int screenWidth = Resources.DisplayMetrics.WidthPixels;
            // Stretches the dialog to the full screen width in pixels and the full parent height,
            // replacing the default dialog size.
            Dialog.Window.SetLayout(screenWidth, ViewGroup.LayoutParams.MatchParent);

            //disable cancel on touch outside
            Dialog.SetCanceledOnTouchOutside(false);
        }

		public void SetValue(int value, int maxValue, string radius)
        {
            m_Value = value + 1;
            m_MaxValue = maxValue;
            m_Radius = radius;
            ChangeWidthBlackTransparentArea();
        }
        
		/// <summary>
		/// Draws the state from m_Value, m_MaxValue and m_ScreenWidthInDp, with integer division
		/// setting the step. With 360 dp, maxValue 10 and value 4 (stored as 5), the step is 36 dp
		/// and the left area is 180 dp. Before Init the screen width is 0, so the width is 0, and
		/// SetLeftContainerWidth does nothing while the container is null.
		/// </summary>
		private void ChangeWidthBlackTransparentArea()
        {
            int increment = m_ScreenWidthInDp / m_MaxValue;

            m_LeftcontainerWidth = increment * m_Value;

            SetLeftContainerWidth(m_LeftcontainerWidth);

            Log.Debug("Alpha", "ScreenWidth" + m_ScreenWidthInDp.ToString() + " i:" + increment.ToString() + " m_Value:" + m_Value.ToString() + " LeftcontainerWidth:" + m_LeftcontainerWidth.ToString());

            // The label views and the language service are both set in Init, so this check also
            // keeps GetMembersValue from running before the service exists.
            if (m_tvMembersLeft != null && m_tvMembersRight != null)
            {
                m_tvMembersLeft.Text = GetMembersValue(m_Value);
                m_tvMembersRight.Text = GetMembersValue(m_Value);
                m_tvDistanceLeft.Text = m_Radius;
                m_tvDistanceRight.Text = m_Radius;

                // The labels go on the side with more room. With maxValue 10, stored values 1 to 4
                // show the right labels (4 < 5), and values 5 and above show the left ones.
                if(m_Value < m_MaxValue / 2)
                {
                    m_LlTvLeft.Visibility = ViewStates.Invisible;
                    m_LlTvRight.Visibility = ViewStates.Visible;
                }
                else
                {
                    m_LlTvLeft.Visibility = ViewStates.Visible;
                    m_LlTvRight.Visibility = ViewStates.Invisible;
                }
            }
        }

        /// <summary>
        /// Uses the singular text only for exactly 1, and fills the count into the localized format
        /// string.
        /// </summary>
        private string GetMembersValue(int memberCount)
        {
            if(memberCount == 1)
            {
                return string.Format(m_LangService.GetText("member_change_single", "RadarMembersViewModel", "Quatetro"), memberCount);
            }
            else
            {
                return string.Format(m_LangService.GetText("member_change", "RadarMembersViewModel", "Quatetro"), memberCount);
            }
        }

        private void Init()
		{
            m_ContainerLeft = m_View.FindViewById<RelativeLayout>(Resource.Id.containerLeft);
            m_ContainerRight = m_View.FindViewById<RelativeLayout>(Resource.Id.containerRight);

            m_tvDisLeft = m_View.FindViewById<TextView>(Resource.Id.tvDistanceLeft);
            m_tvDisRight = m_View.FindViewById<TextView>(Resource.Id.tvDistanceRight);
            m_tvMembersLeft = m_View.FindViewById<TextView>(Resource.Id.tvMembersLeft);
            m_tvMembersRight = m_View.FindViewById<TextView>(Resource.Id.tvMembersRight);
            m_tvDistanceLeft = m_View.FindViewById<TextView>(Resource.Id.tvDistanceLeft);
            m_tvDistanceRight = m_View.FindViewById<TextView>(Resource.Id.tvDistanceRight);

            m_LlTvLeft = m_View.FindViewById<LinearLayout>(Resource.Id.llTextViewsLeft);
            m_LlTvRight = m_View.FindViewById<LinearLayout>(Resource.Id.llTextViewsRight);

            DisplayMetrics displaymetrics = Resources.DisplayMetrics;
            // The width is kept in dp so the step arithmetic does not depend on screen density;
            // SetLeftContainerWidth converts back to pixels.
            m_ScreenWidthInDp = UtilityDroid.GetInstance().ConvertPixelsToDp(displaymetrics.WidthPixels);

            m_LangService = Mvx.IoCProvider.Resolve<ILangService>();
        }

        /// <summary>
        /// Takes a width in dp, and does nothing until Init has found the left container.
        /// </summary>
        public void SetLeftContainerWidth(int width)
        {
            if (m_ContainerLeft != null)
            {
                ViewGroup.LayoutParams lp = m_ContainerLeft.LayoutParameters;
                lp.Width = UtilityDroid.GetInstance().ConvertDpToPx(width);
                m_ContainerLeft.LayoutParameters = lp;
            }
        }
    }
}

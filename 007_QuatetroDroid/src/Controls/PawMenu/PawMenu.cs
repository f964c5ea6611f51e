/*
 * Composite control that inflates a layout into itself, exposes its tab strip, content frame and
 * divider, and shows a count badge per tab. The constructor fills the three view properties; the
 * BadgeValues setter later reads TabLayout to update the BadgeView inside each tab, so badges are
 * drawn only once the tabs exist.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Runtime;
using Android.Support.Design.Widget;
using System.Collections.Generic;
using System;

namespace Quatetro.Droid.Controls.PawMenu
{
	[Register("quatetro.droid.controls.pawmenu.PawMenu")]
	public class PawMenu : RelativeLayout
	{
		private List<int> m_BadgeValues;

		public TabLayout TabLayout
		{ get; set; }

		public FrameLayout ContentContainer
		{ get; set; }

		public View Divider
		{ get; set; }

		/// <summary>
		/// Sets/gets the badge values associated with the PawMenu
		/// </summary>
		public List<int> BadgeValues
		{
			get { return m_BadgeValues; }
			set
			{
				m_BadgeValues = value;

				// Without a tab strip the values are only stored; nothing is redrawn until the
				// property is set again.
				if (TabLayout == null)
					return;

				// A null list, or one whose length differs from the tab count, hides every badge
				// instead of indexing out of range; e.g. 4 tabs with 3 values hides all four.
				if (m_BadgeValues == null || TabLayout.TabCount != m_BadgeValues.Count)
				{
					for (int i = 0; i < TabLayout.TabCount; i++)
					{
						// The TabLayout's first child is treated as the container holding one view
						// per tab, in tab order.
						var tab = ((ViewGroup)TabLayout.GetChildAt(0)).GetChildAt(i);
						var badgeView = tab.FindViewById<BadgeView>(Resource.Id.badgeView);
						badgeView.Visibility = ViewStates.Gone;
					}
				}
				else
				{
					for (int i = 0; i < TabLayout.TabCount; i++)
					{
						var tab = ((ViewGroup)TabLayout.GetChildAt(0)).GetChildAt(i);
						BadgeView badgeView = tab.FindViewById<BadgeView>(Resource.Id.badgeView);
						// The fourth tab's badge is always hidden, whatever its value.
						if (i != 3)
						{
							// Zero means no badge; any other value, including a negative one, is
							// shown as decimal text.
							if (m_BadgeValues[i] != 0)
							{
								badgeView.Text = string.Format("{0}", m_BadgeValues[i]);
								badgeView.Visibility = ViewStates.Visible;
							}
							else
							{
								badgeView.Visibility = ViewStates.Gone;
							}
						}
                        else
                        {
							badgeView.Visibility = ViewStates.Gone;
						}
					}
				}
			}
		}

		public PawMenu(Context context, IAttributeSet attrs)
		  : base(context, attrs)
		{
			var layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService); ;
			// Inflation must come first, because the lookups below search the inflated tree.
			layoutInflater.Inflate(Resource.Layout.paw_menu, this);

			var topLevelLayout = FindViewById<RelativeLayout>(Resource.Id.topLevelLayout);
			TabLayout = topLevelLayout.FindViewById<TabLayout>(Resource.Id.tab_layout);
			Divider = topLevelLayout.FindViewById<View>(Resource.Id.pawmenu_divider);
			ContentContainer = topLevelLayout.FindViewById<FrameLayout>(Resource.Id.content_container);
		}
	}
}

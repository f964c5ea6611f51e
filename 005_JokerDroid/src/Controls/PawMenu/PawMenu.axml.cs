/*
 * Builds a tab menu whose toggle button expands or closes a satellite menu. The constructor
 * inflates the layout, caches the child views and applies an optional background from a subclass.
 * The Items setter turns each PawMenuItem into a SatelliteMenuItem, using abstract hooks for icons
 * and colors. HideMenu and ShowMenu switch the menu chrome on and off and resize the content area
 * to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics.Drawables;

using Joker.PawMenu;
using Color = System.Drawing.Color;
using ARGBColor = Android.Graphics.Color;

namespace Joker.Droid.Controls.PawMenu
{
	[Register("joker.droid.controls.pawmenu.PawMenu")]
	public abstract class PawMenu : RelativeLayout
	{
		private List<PawMenuItem> m_Items;

		public PawMenu(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			// Inflating with this view as the root attaches the paw_menu children, so the
			// FindViewById calls below can find them.
			LayoutInflater inflater = context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
			inflater.Inflate(Resource.Layout.paw_menu, this);
			RelativeLayout pawMenu = FindViewById<RelativeLayout>(Resource.Id.pawmenu_container);

			TabLayout = pawMenu.FindViewById<TabLayout>(Resource.Id.tablayout);
			NavButton = pawMenu.FindViewById<StateImageButton>(Resource.Id.nav_button);
			Divider = pawMenu.FindViewById<View>(Resource.Id.divider);
			ContentContainer = pawMenu.FindViewById<FrameLayout>(Resource.Id.actualtabcontent);
			SatMenu = pawMenu.FindViewById<SatelliteMenu>(Resource.Id.sat_menu);
			NavButton.Click += NavButton_Click;

			// This abstract hook runs inside the base constructor, before any subclass constructor
			// body; returning null keeps the layout's own background.
			var navBackground = GetNavButtonBackground();
			if (navBackground != null) NavButton.SetBackgroundDrawable(navBackground);
		}

		protected abstract Drawable GetNavButtonBackground();
		public abstract Drawable GetDrawableFromPawMenuIcon(PawMenuIcon icon);

		public abstract ARGBColor GetColorFromPawMenuColor(Color color);

		void NavButton_Click(object sender, EventArgs e)
		{
			// The button's checked state picks the direction: checked expands the satellite menu
			// and unchecked closes it.
			if ((sender as StateImageButton).Checked) SatMenu.Expand();
			else SatMenu.Close();
		}

		public List<PawMenuItem> Items
		{
			get { return m_Items; }
			set
			{
				// This is a reference check, so assigning the same list instance again does
				// nothing, even if its contents changed.
				if (m_Items == value) return;
				// Null or empty input stores an empty list rather than null and clears the
				// satellite menu.
				if (value == null || value.Count < 1)
				{
					m_Items = new List<PawMenuItem>();
					SatMenu.ResetItems();
				}
				else
				{
					SatMenu.ResetItems();
					List<SatelliteMenuItem> satMenuItems = new List<SatelliteMenuItem>();
					foreach (PawMenuItem item in value)
					{

						// The item's Type is cast to int for the satellite item, and its icon and
						// both colors are converted through the subclass hooks.
						satMenuItems.Add(new SatelliteMenuItem((int)(item.Type), GetDrawableFromPawMenuIcon(item.Icon), item.ItemClickedCommand,
							GetColorFromPawMenuColor(item.BackgroundColor), GetColorFromPawMenuColor(item.ForegroundColor)));
					}
					SatMenu.AddItems(satMenuItems);
					// The list is stored only after every item is built, so a throwing hook leaves
					// the old list in place although the satellite menu has already been reset.
					m_Items = value;
				}
			}
		}

		public TabLayout TabLayout { get; set; }
		public StateImageButton NavButton { get; set; }
		public FrameLayout ContentContainer { get; set; }
		public View Divider { get; set; }
		public SatelliteMenu SatMenu { get; set; }

		public void OpenMenu()
		{
			// Setting Checked keeps the toggle button in step when the menu is opened from code.
			NavButton.Checked = true;
			SatMenu.Expand();
		}
		public void CloseMenu()
		{
			NavButton.Checked = false;
			SatMenu.Close();
		}
		public void HideMenu()
		{
			TabLayout.Visibility = ViewStates.Gone;
			NavButton.Visibility = ViewStates.Gone;
			Divider.Visibility = ViewStates.Gone;
			SatMenu.Visibility = ViewStates.Gone;
			// The content is stretched down to the tab layout's bottom edge, taking over the
			// hidden space; ShowMenu moves it back up to the divider's top.
			ContentContainer.Bottom = TabLayout.Bottom;
		}
		public void ShowMenu()
		{
			TabLayout.Visibility = ViewStates.Visible;
			NavButton.Visibility = ViewStates.Visible;
			Divider.Visibility = ViewStates.Visible;
			SatMenu.Visibility = ViewStates.Visible;
			ContentContainer.Bottom = Divider.Top;
		}
	}

	public interface IDegreeProvider
	{
		float[] getDegrees(int count, float totalDegrees);
	}

	[Register("joker.droid.controls.pawmenu.StateImageButton")]
	public class StateImageButton : CheckBox
	{

		public StateImageButton(Context context) : this(context, null) { }
		public StateImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// The empty drawable replaces the checkbox's check mark, so only the background set by
			// PawMenu shows.
			SetButtonDrawable(this.Resources.GetDrawable(Resource.Drawable.empty));
			Clickable = true;
		}
	}
}

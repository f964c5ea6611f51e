/*
 * Holds an item's look and command, fixed in the constructor, plus the placement and owning menu
 * that SatelliteMenu writes into it.
 */
using System.Windows.Input;

using Android.Graphics.Drawables;

using ARGBColor = Android.Graphics.Color;

namespace Joker.Droid.Controls.PawMenu
{
	/// <summary>
	/// One entry of a SatelliteMenu: its id, icon, colours and the command a click runs.
	/// </summary>
	public class SatelliteMenuItem
	{
		public SatelliteMenuItem(int id, Drawable icon, ICommand cmd, ARGBColor bg, ARGBColor fg)
		{
			Id = id;
			Icon = icon;
			Command = cmd;
			BackgroundColor = bg;
			ForegroundColor = fg;
		}

		public int Id { get; private set; }
		public Drawable Icon { get; private set; }
		public ICommand Command { get; private set; }
		public ARGBColor BackgroundColor { get; private set; }
		public ARGBColor ForegroundColor { get; private set; }

		/// <summary>
		/// Set by SatelliteMenu.UpdateDegrees; for example, 90 degrees at distance 200 gives FinalX
		/// 200 and FinalY 0.
		/// </summary>
		public float Degree { get; internal set; }
		public int FinalX { get; internal set; }
		public int FinalY { get; internal set; }
		public SatelliteMenu Menu { get; internal set; }

		public bool Click()
		{
			// Returns false for an item not in any menu; otherwise it returns whether the menu ran
			// the command.
			return Menu != null && Menu.OnItemClick(this);
		}
	}
}

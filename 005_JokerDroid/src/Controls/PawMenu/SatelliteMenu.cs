using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Joker.Droid.Controls.PawMenu
{
	/// <summary>
	/// A round menu of items that fan out from its button: it keeps the items, their angles and
	/// whether it is open, and runs an item's command when the item is clicked.
	/// </summary>
	[Register("joker.droid.controls.pawmenu.SatelliteMenu")]
	public class SatelliteMenu : FrameLayout
	{
		public const float DefaultTotalSpacingDegree = 90f;
		public const int DefaultSatelliteDistance = 200;

		private readonly List<SatelliteMenuItem> m_Items = new List<SatelliteMenuItem>();
		private IDegreeProvider m_DegreeProvider = new DefaultDegreeProvider();
		private float m_TotalSpacingDegree = DefaultTotalSpacingDegree;

		public event EventHandler<SatelliteMenuItemClickEventArgs> ItemClicked;
		public event EventHandler ExpandedChanged;

		public SatelliteMenu(Context context) : this(context, null) { }
		public SatelliteMenu(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			SatelliteDistance = DefaultSatelliteDistance;
		}
		protected SatelliteMenu(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public IList<SatelliteMenuItem> Items
		{
			get { return m_Items.AsReadOnly(); }
		}

		public bool IsExpanded { get; private set; }

		public int SatelliteDistance { get; set; }

		public float TotalSpacingDegree
		{
			get { return m_TotalSpacingDegree; }
			set
			{
				m_TotalSpacingDegree = value;
				UpdateDegrees();
			}
		}

		public IDegreeProvider DegreeProvider
		{
			get { return m_DegreeProvider; }
			set
			{
				m_DegreeProvider = value ?? new DefaultDegreeProvider();
				UpdateDegrees();
			}
		}

		public void AddItems(List<SatelliteMenuItem> items)
		{
			if (items == null) return;
			foreach (SatelliteMenuItem item in items)
			{
				if (item == null || m_Items.Contains(item)) continue;
				item.Menu = this;
				m_Items.Add(item);
			}
			UpdateDegrees();
		}

		public void ResetItems()
		{
			Close();
			foreach (SatelliteMenuItem item in m_Items) item.Menu = null;
			m_Items.Clear();
		}

		public SatelliteMenuItem FindItem(int id)
		{
			return m_Items.FirstOrDefault(i => i.Id == id);
		}

		public void Expand()
		{
			SetExpanded(true);
		}

		public void Close()
		{
			SetExpanded(false);
		}

		public void Toggle()
		{
			SetExpanded(!IsExpanded);
		}

		/// <summary>
		/// What a tap on an item does: the menu closes, listeners hear of it and the item's command
		/// runs if it can. Returns whether the command ran.
		/// </summary>
		public bool OnItemClick(SatelliteMenuItem item)
		{
			if (item == null || !m_Items.Contains(item)) return false;
			Close();
			ItemClicked?.Invoke(this, new SatelliteMenuItemClickEventArgs(item));
			ICommand command = item.Command;
			if (command == null || !command.CanExecute(null)) return false;
			command.Execute(null);
			return true;
		}

		public bool OnItemClick(int id)
		{
			return OnItemClick(FindItem(id));
		}

		private void SetExpanded(bool expanded)
		{
			if (IsExpanded == expanded) return;
			IsExpanded = expanded;
			ExpandedChanged?.Invoke(this, EventArgs.Empty);
		}

		private void UpdateDegrees()
		{
			if (m_Items.Count == 0) return;
			float[] degrees = m_DegreeProvider.getDegrees(m_Items.Count, m_TotalSpacingDegree);
			for (int i = 0; i < m_Items.Count; i++)
			{
				SatelliteMenuItem item = m_Items[i];
				item.Degree = degrees != null && i < degrees.Length ? degrees[i] : 0f;
				double radians = item.Degree * Math.PI / 180d;
				// Items sit on a circle of SatelliteDistance around the button, measured from its
				// upward axis.
				item.FinalX = (int)Math.Round(Math.Sin(radians) * SatelliteDistance);
				item.FinalY = -(int)Math.Round(Math.Cos(radians) * SatelliteDistance);
			}
		}
	}

	/// <summary>
	/// Spreads the items evenly over the total angle, the first and last on its edges.
	/// </summary>
	public class DefaultDegreeProvider : IDegreeProvider
	{
		public float[] getDegrees(int count, float totalDegrees)
		{
			if (count < 1) return new float[0];
			float[] result = new float[count];
			if (count == 1)
			{
				result[0] = totalDegrees / 2f;
				return result;
			}
			float delta = totalDegrees / (count - 1);
			for (int i = 0; i < count; i++) result[i] = i * delta;
			return result;
		}
	}

	public class SatelliteMenuItemClickEventArgs : EventArgs
	{
		public SatelliteMenuItemClickEventArgs(SatelliteMenuItem item)
		{
			Item = item;
		}

		public SatelliteMenuItem Item { get; private set; }
	}
}

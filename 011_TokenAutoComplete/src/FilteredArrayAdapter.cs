using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TokenAutoComplete
{
	/// <summary>
	/// Binding of the library's adapter for token suggestions: it keeps the given objects and shows
	/// those that KeepObject accepts for the typed text.
	/// </summary>
	[Register ("com/tokenautocomplete/FilteredArrayAdapter", DoNotGenerateAcw = true)]
	public abstract class FilteredArrayAdapter : ArrayAdapter
	{
		private readonly List<Java.Lang.Object> m_OriginalObjects = new List<Java.Lang.Object> ();
		private List<Java.Lang.Object> m_Objects = new List<Java.Lang.Object> ();

		public FilteredArrayAdapter (Context context, int resource, int textViewResourceId, IList objects)
			: base (context, resource, textViewResourceId, objects)
		{
			if (objects != null) {
				foreach (object item in objects) {
					if (item is Java.Lang.Object javaObject)
						m_OriginalObjects.Add (javaObject);
				}
			}
			m_Objects = new List<Java.Lang.Object> (m_OriginalObjects);
		}

		protected FilteredArrayAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		protected abstract bool KeepObject (Java.Lang.Object obj, string mask);

		public override int Count {
			get { return m_Objects.Count; }
		}

		public override Java.Lang.Object GetItem (int position)
		{
			if (position < 0 || position >= m_Objects.Count)
				return null;
			return m_Objects [position];
		}

		/// <summary>
		/// Keeps the objects that KeepObject accepts for the mask; an empty mask shows them all.
		/// Returns how many are shown.
		/// </summary>
		public int FilterObjects (string mask)
		{
			var kept = new List<Java.Lang.Object> ();
			foreach (Java.Lang.Object obj in m_OriginalObjects) {
				if (string.IsNullOrEmpty (mask) || KeepObject (obj, mask))
					kept.Add (obj);
			}
			m_Objects = kept;
			NotifyDataSetChanged ();
			return m_Objects.Count;
		}
	}
}

using System;

using Android.Runtime;
using Android.Support.V4.App;

namespace Joker.Droid.Dialog
{
	/// <summary>
	/// Base of the app's dialog fragments: it knows whether it is showing and lets subclasses build
	/// their dialog in OnCreateDialog.
	/// </summary>
	public class CommonDialog : DialogFragment
	{
		public CommonDialog() { }

		protected CommonDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool IsShown { get; private set; }

		public string ShownTag { get; private set; }

		public event EventHandler Dismissed;

		public override void Show(FragmentManager manager, string tag)
		{
			// Showing twice would stack a second copy of the same fragment.
			if (IsShown) return;
			IsShown = true;
			ShownTag = tag;
			base.Show(manager, tag);
		}

		public override void Dismiss()
		{
			// A fragment restored by the system was never shown through Show, so it is dismissed
			// whatever IsShown says.
			base.Dismiss();
			if (!IsShown) return;
			IsShown = false;
			Dismissed?.Invoke(this, EventArgs.Empty);
		}
	}
}

using System;
using System.Windows.Input;

using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;

namespace Joker.Droid.Controls
{
	/// <summary>
	/// A pull-to-refresh layout whose refresh runs a bound command; Refreshing is bindable too so
	/// the view model can end the spinner.
	/// </summary>
	[Register("joker.droid.controls.MvxSwipeRefreshLayout")]
	public class MvxSwipeRefreshLayout : SwipeRefreshLayout
	{
		public MvxSwipeRefreshLayout(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Refresh += (sender, e) => RunRefreshCommand();
		}

		protected MvxSwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer) { }

		public ICommand RefreshCommand { get; set; }

		/// <summary>
		/// What a pull does: runs RefreshCommand, or ends the spinner when there is nothing to run.
		/// </summary>
		public void RunRefreshCommand()
		{
			ICommand command = RefreshCommand;
			if (command == null || !command.CanExecute(null))
			{
				Refreshing = false;
				return;
			}
			command.Execute(null);
		}
	}
}

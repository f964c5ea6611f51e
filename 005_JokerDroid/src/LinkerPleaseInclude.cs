/*
 * Subscribes a click handler on an MvxSwipeRefreshLayout that reads and writes ContentDescription.
 */
using Android.Views;

using Joker.Droid.Controls;

namespace Joker.Droid
{
	internal class LinkerPleaseInclude
	{
		public void Include (MvxSwipeRefreshLayout view)
		{
			// On click, a null description becomes empty; otherwise it is reassigned unchanged.
			view.Click += (s, e) => view.ContentDescription = view.ContentDescription ?? "";
		}
	}
}

using System;
using Android.Runtime;

namespace TokenAutoComplete
{
	/// <summary>
	/// Binding of the library's span that draws a view inside the text; CountSpan builds on it.
	/// </summary>
	[Register ("com/tokenautocomplete/ViewSpan", DoNotGenerateAcw = true)]
	public class ViewSpan : Java.Lang.Object
	{
		protected ViewSpan (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

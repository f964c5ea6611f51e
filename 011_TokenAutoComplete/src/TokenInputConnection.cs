using System;
using Android.Runtime;
using Android.Views.InputMethods;

namespace TokenAutoComplete
{
	/// <summary>
	/// Binding of the library's input connection for a token field: a backspace with nothing typed
	/// removes the last token instead of a character.
	/// </summary>
	[Register ("com/tokenautocomplete/TokenCompleteTextView$TokenInputConnection", DoNotGenerateAcw = true)]
	public class TokenInputConnection : InputConnectionWrapper
	{
		private readonly TokenCompleteTextView m_View;

		public TokenInputConnection (TokenCompleteTextView view, IInputConnection target, bool mutable) : base (target, mutable)
		{
			m_View = view;
		}

		protected TokenInputConnection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public override bool DeleteSurroundingText (int beforeLength, int afterLength)
		{
			if (m_View != null && beforeLength > 0 && m_View.CurrentCompletionText ().Length == 0 && (m_View.Text ?? "").Length == 0)
			{
				if (m_View.RemoveLastObject ())
					return true;
			}
			return base.DeleteSurroundingText (beforeLength, afterLength);
		}
	}
}

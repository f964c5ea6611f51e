using System;
using System.Collections.Generic;
using Android.Text;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;

namespace TokenAutoComplete
{
	/// <summary>
	/// Binding of the library's token field: a text field whose completions turn into token
	/// objects. It keeps the token objects in order, honours the token limit and the duplicate
	/// rule, and tells its listener of every token added or removed.
	/// </summary>
	[Register ("com/tokenautocomplete/TokenCompleteTextView", DoNotGenerateAcw = true)]
	public abstract class TokenCompleteTextView : MultiAutoCompleteTextView
	{
		[Register ("com/tokenautocomplete/TokenCompleteTextView$TokenListener")]
		public interface ITokenListener : IJavaObject
		{
			void OnTokenAdded (Java.Lang.Object token);

			void OnTokenRemoved (Java.Lang.Object token);
		}

		public enum TokenClickStyle
		{
			None = 0,
			Delete = 1,
			Select = 2,
			SelectDeselect = 3
		}

		private readonly List<Java.Lang.Object> m_Objects = new List<Java.Lang.Object> ();
		private ITokenListener m_Listener;
		private Java.Lang.Object m_SelectedObject;
		private char[] m_SplitChars = { ',', ';' };
		private int m_TokenLimit = -1;
		private bool m_AllowDuplicates = true;
		private bool m_PerformBestGuess = true;
		private bool m_AllowCollapse = true;
		private TokenClickStyle m_TokenClickStyle = TokenClickStyle.None;
		private bool m_ListenersAdded;

		public TokenCompleteTextView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		protected TokenCompleteTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The token objects in the order they were added.
		/// </summary>
		public IList<Java.Lang.Object> Objects {
			get { return m_Objects.AsReadOnly (); }
		}

		public int TokenLimit {
			get { return m_TokenLimit; }
		}

		public bool IsDuplicatesAllowed {
			get { return m_AllowDuplicates; }
		}

		public bool IsBestGuessPerformed {
			get { return m_PerformBestGuess; }
		}

		public bool IsCollapseAllowed {
			get { return m_AllowCollapse; }
		}

		public TokenClickStyle ClickStyle {
			get { return m_TokenClickStyle; }
		}

		public char[] SplitChars {
			get { return (char[])m_SplitChars.Clone (); }
		}

		protected ITokenListener Listener {
			get { return m_Listener; }
		}

		protected abstract Java.Lang.Object DefaultObject (string completionText);

		protected abstract View GetViewForObject (Java.Lang.Object obj);

		public void SetTokenClickStyle (TokenClickStyle cStyle)
		{
			m_TokenClickStyle = cStyle;
		}

		/// <summary>
		/// -1 means no limit.
		/// </summary>
		public void SetTokenLimit (int tokenLimit)
		{
			m_TokenLimit = tokenLimit;
		}

		public void PerformBestGuess (bool guess)
		{
			m_PerformBestGuess = guess;
		}

		public void AllowCollapse (bool allowCollapse)
		{
			m_AllowCollapse = allowCollapse;
		}

		public void AllowDuplicates (bool allow)
		{
			m_AllowDuplicates = allow;
		}

		public void SetSplitChar (params char[] splitChar)
		{
			if (splitChar == null || splitChar.Length == 0)
				return;
			m_SplitChars = (char[])splitChar.Clone ();
		}

		public virtual void SetTokenListener (ITokenListener l)
		{
			m_Listener = l;
		}

		/// <summary>
		/// Starts watching the typed text for split characters; hooking twice is ignored.
		/// </summary>
		protected virtual void AddListeners ()
		{
			if (m_ListenersAdded)
				return;
			m_ListenersAdded = true;
			TextChanged += OnTokenTextChanged;
		}

		protected virtual void RemoveListeners ()
		{
			if (!m_ListenersAdded)
				return;
			m_ListenersAdded = false;
			TextChanged -= OnTokenTextChanged;
		}

		/// <summary>
		/// What typing a split character does: the text typed before it becomes a token. Returns
		/// whether a completion ran.
		/// </summary>
		public bool HandleSplitChar ()
		{
			string text = Text ?? "";
			if (text.Length == 0 || System.Array.IndexOf (m_SplitChars, text [text.Length - 1]) < 0)
				return false;
			Text = text.Substring (0, text.Length - 1);
			if (CurrentCompletionText ().Length == 0)
				return false;
			PerformCompletion ();
			return true;
		}

		private void OnTokenTextChanged (object sender, TextChangedEventArgs e)
		{
			HandleSplitChar ();
		}

		/// <summary>
		/// Adds a token for the object, unless the limit is reached or it is a refused duplicate;
		/// the listener hears of it. Returns whether the token was added.
		/// </summary>
		public bool AddObject (Java.Lang.Object obj, string sourceText)
		{
			if (obj == null)
				return false;
			if (m_TokenLimit != -1 && m_Objects.Count >= m_TokenLimit)
				return false;
			if (!m_AllowDuplicates && m_Objects.Contains (obj))
				return false;
			m_Objects.Add (obj);
			m_Listener?.OnTokenAdded (obj);
			return true;
		}

		public bool AddObject (Java.Lang.Object obj)
		{
			return AddObject (obj, obj?.ToString () ?? "");
		}

		public bool RemoveObject (Java.Lang.Object obj)
		{
			if (obj == null || !m_Objects.Remove (obj))
				return false;
			m_Listener?.OnTokenRemoved (obj);
			return true;
		}

		/// <summary>
		/// What backspace at the start of the typed text does: the last token goes.
		/// </summary>
		public bool RemoveLastObject ()
		{
			if (m_Objects.Count == 0)
				return false;
			return RemoveObject (m_Objects [m_Objects.Count - 1]);
		}

		public void Clear ()
		{
			while (RemoveLastObject ()) {
			}
		}

		/// <summary>
		/// The text typed since the last split character, trimmed.
		/// </summary>
		public string CurrentCompletionText ()
		{
			string text = Text ?? "";
			int start = text.LastIndexOfAny (m_SplitChars) + 1;
			return text.Substring (start).Trim ();
		}

		/// <summary>
		/// Chooses the object a completion stands for; ReplaceText then turns it into a token.
		/// </summary>
		public virtual void SelectObject (Java.Lang.Object selectedItem)
		{
			m_SelectedObject = selectedItem;
		}

		/// <summary>
		/// Completion without a picked row: the adapter's first row when best guess is on and
		/// there is one, otherwise DefaultObject of the typed text.
		/// </summary>
		public override void PerformCompletion ()
		{
			string completion = CurrentCompletionText ();
			if (m_SelectedObject == null) {
				BaseAdapter adapter = Adapter as BaseAdapter;
				if (m_PerformBestGuess && adapter != null && adapter.Count > 0)
					m_SelectedObject = adapter.GetItem (0);
				else if (completion.Length > 0)
					m_SelectedObject = DefaultObject (completion);
			}
			if (m_SelectedObject == null)
				return;
			ReplaceText (new Java.Lang.String (m_SelectedObject.ToString ()));
		}

		protected override void ReplaceText (ICharSequence text)
		{
			Java.Lang.Object selected = m_SelectedObject ?? DefaultObject (CurrentCompletionText ());
			m_SelectedObject = null;
			string typed = Text ?? "";
			int start = typed.LastIndexOfAny (m_SplitChars) + 1;
			// The typed completion is consumed by the token.
			Text = typed.Substring (0, start);
			AddObject (selected, text?.ToString () ?? "");
		}

		public override IInputConnection OnCreateInputConnection (EditorInfo outAttrs)
		{
			IInputConnection conn = base.OnCreateInputConnection (outAttrs);
			if (conn == null || conn is TokenInputConnection)
				return conn;
			return new TokenInputConnection (this, conn, true);
		}
	}
}

using System;
using System.Windows.Input;

using Android.App;
using Android.Content;
using Android.OS;

using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Joker.Droid.Dialog
{
	/// <summary>
	/// An alert with a title, a message and two buttons that is shown by setting Visible: true shows
	/// its dialog fragment, false dismisses it, and each button runs its command and hides the alert.
	/// </summary>
	public class BindableAlertDialog
	{
		public const string FragmentTag = "BindableAlertDialog";

		private readonly FragmentManager m_FragmentManager;
		private AlertDialogFragment m_Fragment;
		private bool m_Visible;

		public BindableAlertDialog(FragmentManager fragmentManager, string title, string message, string button1Text, string button2Text,
			ICommand button1Cmd, ICommand button2Cmd)
		{
			m_FragmentManager = fragmentManager;
			Title = title;
			Message = message;
			Button1Text = button1Text;
			Button2Text = button2Text;
			Button1Command = button1Cmd;
			Button2Command = button2Cmd;
		}

		public string Title { get; set; }
		public string Message { get; set; }
		public string Button1Text { get; set; }
		public string Button2Text { get; set; }
		public ICommand Button1Command { get; set; }
		public ICommand Button2Command { get; set; }

		public event EventHandler VisibleChanged;

		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				if (m_Visible == value) return;
				m_Visible = value;
				if (value) ShowFragment();
				else DismissFragment();
				VisibleChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public Android.Support.V4.App.DialogFragment Fragment
		{
			get { return m_Fragment; }
		}

		/// <summary>
		/// What a button press does: 1 runs Button1Command, 2 runs Button2Command; either way the
		/// alert is hidden. Returns whether a command ran.
		/// </summary>
		public bool OnButtonClicked(int button)
		{
			ICommand command = button == 1 ? Button1Command : button == 2 ? Button2Command : null;
			Visible = false;
			if (command == null || !command.CanExecute(null)) return false;
			command.Execute(null);
			return true;
		}

		internal void OnFragmentCancelled()
		{
			// Back or a touch outside closes the fragment itself; only the state follows.
			m_Fragment = null;
			if (!m_Visible) return;
			m_Visible = false;
			VisibleChanged?.Invoke(this, EventArgs.Empty);
		}

		private void ShowFragment()
		{
			m_Fragment = new AlertDialogFragment(this);
			m_Fragment.Show(m_FragmentManager, FragmentTag);
		}

		private void DismissFragment()
		{
			AlertDialogFragment fragment = m_Fragment;
			m_Fragment = null;
			fragment?.Dismiss();
		}

		private class AlertDialogFragment : CommonDialog, IDialogInterfaceOnCancelListener
		{
			private readonly BindableAlertDialog m_Owner;

			public AlertDialogFragment(BindableAlertDialog owner)
			{
				m_Owner = owner;
			}

			public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
			{
				AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
				builder.SetTitle(m_Owner.Title);
				builder.SetMessage(m_Owner.Message);
				builder.SetPositiveButton(m_Owner.Button1Text, (s, e) => m_Owner.OnButtonClicked(1));
				builder.SetNegativeButton(m_Owner.Button2Text, (s, e) => m_Owner.OnButtonClicked(2));
				builder.SetOnCancelListener(this);
				return builder.Create();
			}

			public void OnCancel(IDialogInterface dialog)
			{
				m_Owner.OnFragmentCancelled();
			}
		}
	}
}

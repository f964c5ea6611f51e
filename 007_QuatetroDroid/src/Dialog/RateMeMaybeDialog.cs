/*
 * Android dialog front end for a RateMeMaybe object: the title, message and three button labels
 * come from that object, and each outcome is forwarded back to it. The fragment registers itself
 * as the click listener for all three buttons and as the cancel listener, so the core decides what
 * each answer means.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;

using MvvmCross.Converters;
using Quatetro.Utils.RateMe;

namespace Quatetro.Droid.Dialog
{
	public class RateMeMaybeDialog : Android.Support.V4.App.DialogFragment,
						 IDialogInterfaceOnClickListener,
						 IDialogInterfaceOnCancelListener
	{
		RateMeMaybe m_RateMeMaybeCore;

		public RateMeMaybeDialog(RateMeMaybe RateMeMaybeCore) 
		{
			m_RateMeMaybeCore = RateMeMaybeCore;
		}

		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var builder = new Android.App.AlertDialog.Builder(Activity);
			builder.SetIcon(17301618);
			builder.SetTitle(m_RateMeMaybeCore.DialogTitle);
			builder.SetMessage(m_RateMeMaybeCore.DialogMessage);
			builder.SetPositiveButton(m_RateMeMaybeCore.PositiveBtn, this);
			builder.SetNeutralButton(m_RateMeMaybeCore.NeutralBtn, this);
			builder.SetNegativeButton(m_RateMeMaybeCore.NegativeBtn, this);
			builder.SetOnCancelListener(this);

			return builder.Create();
		}

		void IDialogInterfaceOnClickListener.OnClick(IDialogInterface dialog, int which)
		{
			// The which argument is one of the DialogButtonType values, and any other value is
			// ignored. Cancelling by back press or outside touch goes to HandleCancel instead of a
			// button handler.
			switch ((DialogButtonType)which)
			{
				case DialogButtonType.Neutral:
					m_RateMeMaybeCore.HandleNeutralChoice();
					break;
				case DialogButtonType.Negative:
					m_RateMeMaybeCore.HandleNegativeChoice();
					break;
				case DialogButtonType.Positive:
					m_RateMeMaybeCore.HandlePositiveChoice();
					break;
				default:
					break;
			}
		}

		void IDialogInterfaceOnCancelListener.OnCancel(IDialogInterface dialog)
		{
			m_RateMeMaybeCore.HandleCancel();
		}
	}
}

/*
 * Builds a clickable horizontal header row from the sub_dataareaheader layout, holding a title, a
 * count, a progress bar and a toggle image. The properties read and write those child views
 * directly. A click anywhere on the row flips the open/closed flag and then runs the
 * OpenCloseToggle command.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Windows.Input;
using static Android.Views.View;

namespace Quatetro.Droid.Controls
{
    public class DataAreaHeader : LinearLayout, IOnClickListener
    {
        ImageView img_Action;
        TextView txt_Title;
        TextView txt_Count;
        ProgressBar pb_Progress;
        /// <summary>
        /// Last resource id given to ToggleBtn_ResID; the getter returns this stored value, not
        /// whatever the image view currently shows.
        /// </summary>
        int m_ToggleBtn_ResID;

        public string Text_Title
        {
            get
            {
                return txt_Title.Text;
            }
            set
            {
                txt_Title.Text = value;
            }
        }
        public string Text_Count
        {
            get { return txt_Count.Text; }
            set { txt_Count.Text = value; }
        }

        public int ToggleBtn_ResID
        {
            get { return m_ToggleBtn_ResID; }
            set
            {
                m_ToggleBtn_ResID = value;
                img_Action.SetImageResource(value);
            }
        }

        public bool ProgressVisible
        {
            get
            {
                return pb_Progress.Visibility == ViewStates.Visible;
            }
            // Hiding uses Invisible rather than Gone, so the bar keeps its space in the row and
            // the other views do not shift.
            set
            {
                if (value)
                    pb_Progress.Visibility = ViewStates.Visible;
                else
                    pb_Progress.Visibility = ViewStates.Invisible;
            }
        }

        public DataAreaHeader(Context context) : this(context, null)
        {

        }

        /// <summary>
        /// Starts open and is flipped on each click of the row.
        /// </summary>
        bool m_IsOpen = true;

        public DataAreaHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Attaching to this (true) makes the inflated views children of this layout, so the
            // FindViewById calls below can find them.
            inflater.Inflate(Resource.Layout.sub_dataareaheader, this, true);
            Orientation = Orientation.Horizontal;

            txt_Title = FindViewById<TextView>(Resource.Id.txt_Title);
            txt_Count = FindViewById<TextView>(Resource.Id.txt_Count);
            pb_Progress = FindViewById<ProgressBar>(Resource.Id.pb_Progress);
            img_Action = FindViewById<ImageView>(Resource.Id.img_OpenCloseToggle);

            // The listener is set on the whole header, not only on the image, so any tap on the
            // row counts as a toggle.
            SetOnClickListener(this);
        }


        public ICommand OpenCloseToggle { get; set; }

        void IOnClickListener.OnClick(View v)
        {
            // The flag flips before the command runs, and it flips even when no command is set or
            // CanExecute is false.
            m_IsOpen = !m_IsOpen;
            if (OpenCloseToggle != null && OpenCloseToggle.CanExecute(null))
            {
                OpenCloseToggle.Execute(null);
            }
        }

        void UpdateActionImg()
        {
            // Open shows arrow_up and closed shows arrow_down.
            img_Action.SetImageResource(m_IsOpen ? Resource.Drawable.arrow_up : Resource.Drawable.arrow_down);
        }
    }
}

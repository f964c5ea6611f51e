using System;
using System.Collections;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross.Binding.Attributes;

namespace Quatetro.Droid.Controls.ExpListView
{
    /// <summary>
    /// Expandable list bound to a list of groups, each group itself a list of children. The
    /// expansion chosen through ExpandGroups is kept and applied again whenever new groups
    /// arrive, so it holds for data that is bound after the call.
    /// </summary>
    [Register("quatetro.droid.controls.explistview.MvxExpandableListView")]
    public class MvxExpandableListView : ExpandableListView
    {
        private IEnumerable m_ItemsSource;
        private bool[] m_ExpandedGroups;

        public MvxExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected MvxExpandableListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The groups. Setting a new source re-applies the expansion flags.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get { return m_ItemsSource; }
            set
            {
                m_ItemsSource = value;
                ApplyExpandedGroups();
            }
        }

        /// <summary>
        /// Number of groups in ItemsSource.
        /// </summary>
        public int GroupCount
        {
            get
            {
                if (m_ItemsSource == null)
                {
                    return 0;
                }
                int count = 0;
                foreach (var group in m_ItemsSource)
                {
                    count++;
                }
                return count;
            }
        }

        /// <summary>
        /// One flag per group, by position: true expands the group, false collapses it. Groups
        /// beyond the array keep their state, and flags beyond the group count wait until that
        /// many groups exist.
        /// </summary>
        public void ExpandGroups(bool[] expanded)
        {
            m_ExpandedGroups = expanded;
            ApplyExpandedGroups();
        }

        private void ApplyExpandedGroups()
        {
            if (m_ExpandedGroups == null)
            {
                return;
            }
            int count = Math.Min(m_ExpandedGroups.Length, GroupCount);
            for (int i = 0; i < count; i++)
            {
                if (m_ExpandedGroups[i])
                {
                    ExpandGroup(i);
                }
                else
                {
                    CollapseGroup(i);
                }
            }
        }
    }
}

/*
 * Enables or disables all tabs of a TabLayout and fetches one tab's view by index. Both go through
 * GetTabViewGroup, which treats the layout's first child as the container of tab views. It returns
 * null for a null or empty layout, and both callers then do nothing or return null.
 */
using Android.Support.Design.Widget;
using Android.Views;

namespace Quatetro.Droid.Utils
{
    public class TabLayoutUtils
    {
        public static void EnableTabs(TabLayout tabLayout, bool enable)
        {
            ViewGroup tabGroup = GetTabViewGroup(tabLayout);

            if (tabGroup != null)
            {
                for (int i = 0; i < tabGroup.ChildCount; i++)
                {
                    View tabView = tabGroup.GetChildAt(i);

                    if (tabView != null)
                    {
                        tabView.Enabled = enable;
                    }
                }
            }
        }

        public static View GetTabView(TabLayout tabLayout, int position)
        {
            View tabView = null;

            ViewGroup tabGroup = GetTabViewGroup(tabLayout);

            // A position at or past the tab count gives null rather than throwing.
            if (tabGroup != null && tabGroup.ChildCount > position)
            {
                tabView = tabGroup.GetChildAt(position);
            }           

            return tabView;
        }

        private static ViewGroup GetTabViewGroup(TabLayout tabLayout)
        {
            ViewGroup tabGroup = null;

            if (tabLayout != null && tabLayout.ChildCount > 0)
            {
                View outerView = tabLayout.GetChildAt(0);

                if (outerView != null)
                {
                    // The cast throws if the first child is not a ViewGroup.
                    tabGroup =  (ViewGroup)outerView;
                }
            }

            return tabGroup;
        }
    }
}

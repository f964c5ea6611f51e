using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace MultiSelectOptionDialog.Droid
{
    /// <summary>
    /// A single-choice dialog over the options that CreateOptionItems builds: the current option is
    /// checked, a click on an option hands its value to HandleClick and closes the dialog; headline
    /// rows only group the options and do nothing when clicked.
    /// </summary>
    public abstract class OptionDialogFragment<T> : DialogFragment
    {
        private OptionList<T> m_Items;

        protected OptionDialogFragment()
        {
            Properties = new ItemProperties();
        }

        protected OptionDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Properties = new ItemProperties();
        }

        /// <summary>
        /// Font and image sizes of the rows.
        /// </summary>
        public ItemProperties Properties { get; set; }

        public string Title { get; set; }

        public abstract OptionList<T> CreateOptionItems();

        public abstract void HandleClick(T OptionSelected);

        /// <summary>
        /// The options shown; built on first use.
        /// </summary>
        public OptionList<T> Items
        {
            get
            {
                if (m_Items == null) m_Items = CreateOptionItems() ?? new OptionList<T>();
                return m_Items;
            }
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Rebuilt on each creation so the checked row follows the current setting.
            m_Items = null;
            OptionList<T> items = Items;

            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            if (!string.IsNullOrEmpty(Title)) builder.SetTitle(Title);
            builder.SetSingleChoiceItems(new OptionListAdapter<T>(Activity, items, Properties), GetCheckedPosition(items), (sender, e) => OnOptionClicked(e.Which));
            return builder.Create();
        }

        /// <summary>
        /// What a click on row `position` does: returns false for a headline or a row out of range,
        /// otherwise hands the row's value to HandleClick, closes the dialog and returns true.
        /// </summary>
        public bool OnOptionClicked(int position)
        {
            T value;
            if (!TryGetOptionValue(Items, position, out value)) return false;
            HandleClick(value);
            Dismiss();
            return true;
        }

        /// <summary>
        /// The value of the option at a row, or false for a headline or a row out of range.
        /// </summary>
        public static bool TryGetOptionValue(OptionList<T> items, int position, out T value)
        {
            value = default(T);
            List<OptionItem<T>> list = items?.GetItems();
            if (list == null || position < 0 || position >= list.Count) return false;
            OptionItem<T> item = list[position];
            if (item == null || item.IsHeadline) return false;
            value = item.OptionValue;
            return true;
        }

        /// <summary>
        /// The row of the first selectable option whose value is the list's CurrentItem, or -1 when
        /// none is.
        /// </summary>
        public static int GetCheckedPosition(OptionList<T> items)
        {
            List<OptionItem<T>> list = items?.GetItems();
            if (list == null) return -1;
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && !list[i].IsHeadline && comparer.Equals(list[i].OptionValue, items.CurrentItem)) return i;
            }
            return -1;
        }
    }
}

/*
 * Turns an OptionList into rows for an Android list view: the constructor captures the items and
 * display sizes, and GetView builds each row from the item that GetOptionItem finds at a position.
 * Every call builds a new horizontal row instead of reusing convertView. Each row holds an
 * optional image, then a vertical column with the name and, when present, the description.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

namespace MultiSelectOptionDialog.Droid
{
    /// <summary>
    /// Draws the rows of an OptionList: the image at SizeImageDimensions when the item has one, the
    /// name at SizeFontHeadline and the description at SizeFontDescription.
    /// </summary>
    public class OptionListAdapter<T> : BaseAdapter
    {
        private readonly Context m_Context;
        private readonly List<OptionItem<T>> m_Items;
        private readonly ItemProperties m_Properties;

        public OptionListAdapter(Context context, OptionList<T> items, ItemProperties properties)
        {
            m_Context = context;
            // A null list gives an empty adapter whose Count is 0; null properties fall back to a
            // default ItemProperties.
            m_Items = items?.GetItems() ?? new List<OptionItem<T>>();
            m_Properties = properties ?? new ItemProperties();
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public OptionItem<T> GetOptionItem(int position)
        {
            // An out-of-range position returns null instead of throwing, and GetItemViewType and
            // GetView both rely on this.
            return position >= 0 && position < m_Items.Count ? m_Items[position] : null;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Rows carry no Java object, so typed access goes through GetOptionItem.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int GetItemViewType(int position)
        {
            OptionItem<T> item = GetOptionItem(position);
            // Headline items are type 1 and all others, including a missing item, are type 0.
            // ViewTypeCount must stay 2 to cover both values.
            return item != null && item.IsHeadline ? 1 : 0;
        }

        public override int ViewTypeCount
        {
            get { return 2; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            OptionItem<T> item = GetOptionItem(position);
            // The parent's context is used first, and the stored context only when no parent is
            // passed.
            Context context = parent?.Context ?? m_Context;

            LinearLayout row = new LinearLayout(context);
            row.Orientation = Orientation.Horizontal;
            // A position without an item yields an empty row rather than an exception.
            if (item == null) return row;

            // An ImgSrc of 0 means no image, so the text column starts the row.
            if (item.ImgSrc != 0)
            {
                ImageView image = new ImageView(context);
                image.SetImageResource(item.ImgSrc);
                image.LayoutParameters = new ViewGroup.LayoutParams(m_Properties.SizeImageDimensions, m_Properties.SizeImageDimensions);
                row.AddView(image);
            }

            LinearLayout texts = new LinearLayout(context);
            texts.Orientation = Orientation.Vertical;
            TextView name = new TextView(context);
            name.Text = item.Name;
            name.TextSize = m_Properties.SizeFontHeadline;
            texts.AddView(name);
            // A null or empty description leaves only the name line.
            if (!string.IsNullOrEmpty(item.Desc))
            {
                TextView desc = new TextView(context);
                desc.Text = item.Desc;
                desc.TextSize = m_Properties.SizeFontDescription;
                texts.AddView(desc);
            }
            row.AddView(texts);
            return row;
        }
    }
}

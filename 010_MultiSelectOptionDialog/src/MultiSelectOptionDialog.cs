/*
 * Models a list of selectable options, each item carrying a name, description, image number,
 * headline flag and a typed value. An OptionList keeps items in the order they are added, holds a
 * current value and records whether any headline item was added. Subclasses of the abstract
 * builder produce a filled list, and ItemProperties supplies default display sizes.
 */
using System;
using System.Collections.Generic;


namespace MultiSelectOptionDialog
{
    public class ItemProperties
    {

        public ItemProperties()
        {
            this.SizeFontHeadline = 14;
            this.SizeFontDescription = 12;
            this.SizeImageDimensions = 100;
        }

        public int SizeFontHeadline { get; set; }

        public int SizeFontDescription { get; set; }

        public int SizeImageDimensions { get; set; }

    }

    public class OptionItem<T>
    {
        public string Name { get; set;  }

        public string Desc { get; set; }

        public int ImgSrc { get; set; }

        public bool IsHeadline { get; set; }

        public T OptionValue { get; set; }

        public OptionItem(string name, string desc, int imgSrc, bool Is_Headline, T Option_Value)
        {
            this.Name = name;
            this.Desc = desc;
            this.ImgSrc = imgSrc;
            this.IsHeadline = Is_Headline;
            this.OptionValue = Option_Value;
        }
    }


    public abstract class OptionItemsBuilder<T>
    {
        /// <summary>
        /// Gives back all items.
        /// </summary>
        public abstract OptionList<T> Generate_Items();
    }

    public class OptionList<T>
    {
        private List<OptionItem<T>> m_Items = new List<OptionItem<T>>();
        private T m_CurrentItem;
        private bool m_HasHeader = false;
        /// <summary>
        /// Holds a bare T value rather than an OptionItem, and nothing checks that it matches any
        /// listed item's OptionValue.
        /// </summary>
        public T CurrentItem { get { return m_CurrentItem; } set { m_CurrentItem = value; } }
        public List<OptionItem<T>> GetItems() { return m_Items; }

        public int getTotalItemCount()
        {
            if (m_Items == null)
                return 0;
            return m_Items.Count;
        }
        /// <summary>
        /// OptionItem does not override Equals, so this matches by reference and returns -1 for an
        /// equal-looking but separate instance.
        /// </summary>
        public int getIndexByItem(OptionItem<T> item) { return m_Items.IndexOf(item); }
        public Boolean HasHeader() { return this.m_HasHeader; }

        public void AddItem(OptionItem<T> item)
        {
            // Once a headline item is added the flag stays true, since nothing here clears it.
            if (item.IsHeadline)
            {
                this.m_HasHeader = true;
            }

            m_Items.Add(item);


        }


    }
}

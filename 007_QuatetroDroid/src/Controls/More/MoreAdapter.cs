/*
 * Chooses a list-row layout for each MoreItem from its display type, and reports that same type as
 * the row's view type so that Android only reuses recycled rows for items of the same kind. Every
 * data-set change goes through one NotifyDataSetChanged overload, which also raises DataSetChanged
 * for outside listeners. That includes reassigning the collection already bound.
 */
using Android.Content;
using Android.Views;
using static Quatetro.ViewModels.MoreViewModel;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using System;
using System.Collections.Specialized;

namespace Quatetro.Droid.Controls.More
{
    public class MoreAdapter : MvxAdapter
    {
        public MoreAdapter(Context context) : base(context) { }
        public MoreAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext) { }

        /// <summary>
        /// Header, NormalItem and Outer each map to their own layout. Any other data context, or a
        /// display value not listed, keeps the templateId passed in.
        /// </summary>
        protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            if (dataContext is MoreItem)
            {
                switch ((dataContext as MoreItem).More_Display_Type)
                {
                    case MoreItem.MoreDisplayType.Header:
                        templateId = Resource.Layout.MoreHeaderTemplate;
                        break;
                    case MoreItem.MoreDisplayType.NormalItem:
                        templateId = Resource.Layout.MoreInnerTemplate;
                        break;
                    case MoreItem.MoreDisplayType.Outer:
                        templateId = Resource.Layout.OuterLinkTemplate;
                        break;
                }
            }

            return base.GetBindableView(convertView, dataContext, parent, templateId);
        }


        /// <summary>
        /// There is one view type per MoreDisplayType member. GetItemViewType returns the enum's
        /// integer value, so those values have to stay between zero and this count minus one, as
        /// Android requires.
        /// </summary>
        public override int ViewTypeCount => Enum.GetValues(typeof(MoreItem.MoreDisplayType)).Length;
        public override int GetItemViewType(int position)
        {
            var obj = GetRawItem(position);
            if (obj != null && obj is MoreItem)
            {
                return (int)(obj as MoreItem).More_Display_Type;
            }
            else
            {
                return 0;
            }
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;
        /// <summary>
        /// Wraps the parameterless refresh in a Reset event so that both overloads end up raising
        /// DataSetChanged.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);
            DataSetChanged?.Invoke(this, e);
        }
        protected override void SetItemsSource(System.Collections.IEnumerable value)
        {
            // Reassigning the collection already in use skips the base setter and only raises a
            // Reset refresh.
            if(ItemsSource == value)
            {
                NotifyDataSetChanged();
            }
            else
            {
                base.SetItemsSource(value);
            }
        }
    }
}

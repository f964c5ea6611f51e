using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Quatetro.Droid.Controls;

namespace Quatetro.Droid.Utils.Media
{
    /// <summary>
    /// Grid of the gallery's pictures, newest first, from which several can be picked. A tap
    /// selects or deselects a picture, up to the limit passed in INTENT_EXTRA_LIMIT (10 when
    /// absent). The OK action returns the picked pictures as ImageData items in
    /// INTENT_EXTRA_IMAGES; back returns Canceled.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AlbumSelectActivity : Activity
    {
        public const string INTENT_EXTRA_IMAGES = "images";
        public const string INTENT_EXTRA_LIMIT = "limit";
        public const int DefaultLimit = 10;

        private const int MenuItemDone = 1;
        private const int GridColumns = 3;
        private const string ColumnId = "_id";
        private const string ColumnDisplayName = "_display_name";
        private const string ColumnDateAdded = "date_added";

        private readonly List<ImageData> m_Images = new List<ImageData>();
        private int m_Limit = DefaultLimit;
        private ImageGridAdapter m_Adapter;

        /// <summary>
        /// The pictures that are selected, in gallery order.
        /// </summary>
        public IList<ImageData> SelectedImages => m_Images.Where(image => image.IsSelected).ToList();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A missing extra or a missing Intent gives the default of 10, and Math.Max raises 0
            // or a negative limit to 1, so at least one picture can always be picked.
            m_Limit = Math.Max(1, Intent?.GetIntExtra(INTENT_EXTRA_LIMIT, DefaultLimit) ?? DefaultLimit);

            var grid = new GridView(this) { NumColumns = GridColumns };
            m_Adapter = new ImageGridAdapter(this, m_Images);
            grid.Adapter = m_Adapter;
            grid.ItemClick += (sender, e) =>
            {
                // ToggleSelection has already changed the model when it returns true, so the grid
                // must be redrawn to show the new dimming.
                if (ToggleSelection(e.Position))
                {
                    m_Adapter.NotifyDataSetChanged();
                    // The OK action shows only while something is selected.
                    InvalidateOptionsMenu();
                }
                else if (e.Position >= 0 && e.Position < m_Images.Count)
                {
                    Toast.MakeText(this, string.Format("max. {0}", m_Limit), ToastLength.Short).Show();
                }
            };
            SetContentView(grid);

            LoadImages();
        }

        /// <summary>
        /// Selects or deselects the picture at the position. Returns false, changing nothing, for
        /// a position outside the grid or for a further selection once the limit is reached.
        /// </summary>
        internal bool ToggleSelection(int position)
        {
            if (position < 0 || position >= m_Images.Count)
            {
                return false;
            }
            var image = m_Images[position];
            // Deselecting is allowed even at the limit. Only a new selection is refused once the
            // count of selected pictures reaches m_Limit.
            if (!image.IsSelected && m_Images.Count(i => i.IsSelected) >= m_Limit)
            {
                return false;
            }
            image.IsSelected = !image.IsSelected;
            return true;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (m_Images.Any(image => image.IsSelected))
            {
                // This runs again after each InvalidateOptionsMenu, so the item disappears once
                // the last selection is cleared.
                menu.Add(0, MenuItemDone, 0, new Java.Lang.String(Resources.GetString(Android.Resource.String.Ok)))
                    .SetShowAsAction(ShowAsAction.Always);
            }
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == MenuItemDone)
            {
                var data = new Intent();
                // Cast throws InvalidCastException unless every ImageData is an IParcelable.
                data.PutParcelableArrayListExtra(INTENT_EXTRA_IMAGES, SelectedImages.Cast<IParcelable>().ToList());
                SetResult(Android.App.Result.Ok, data);
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Base is not called, so the Canceled result is set here before finishing.
            SetResult(Android.App.Result.Canceled);
            Finish();
        }

        /// <summary>
        /// Reads the gallery's pictures, newest first, skipping entries whose file is gone.
        /// </summary>
        private void LoadImages()
        {
            // Clearing first keeps a second load from listing the pictures twice.
            m_Images.Clear();
            string[] projection = { ColumnId, ColumnDisplayName, MediaStore.Images.ImageColumns.Data };
            // A null resolver or cursor leaves the grid empty. Sorting on date_added DESC puts the
            // newest pictures first.
            var cursor = ContentResolver?.Query(MediaStore.Images.Media.ExternalContentUri, projection, null, null, ColumnDateAdded + " DESC");
            if (cursor == null)
            {
                return;
            }
            try
            {
                // This throws if the provider lacks a column. The finally block still closes the
                // cursor.
                int idIndex = cursor.GetColumnIndexOrThrow(ColumnId);
                int nameIndex = cursor.GetColumnIndexOrThrow(ColumnDisplayName);
                int dataIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.Data);
                // MoveToFirst returns false for an empty result, which adds no pictures.
                if (cursor.MoveToFirst())
                {
                    do
                    {
                        string path = cursor.GetString(dataIndex);
                        if (!string.IsNullOrEmpty(path) && File.Exists(path))
                        {
                            m_Images.Add(new ImageData(cursor.GetLong(idIndex), cursor.GetString(nameIndex), path));
                        }
                    }
                    while (cursor.MoveToNext());
                }
            }
            finally
            {
                cursor.Close();
            }
            // The adapter exists by now because OnCreate creates it before LoadImages. The ?. only
            // covers other call orders.
            m_Adapter?.NotifyDataSetChanged();
        }

        /// <summary>
        /// One square picture per cell; selected pictures are shown dimmed.
        /// </summary>
        private class ImageGridAdapter : BaseAdapter
        {
            private const float SelectedAlpha = 0.5f;

            private readonly Context m_Context;
            private readonly List<ImageData> m_Images;

            public ImageGridAdapter(Context context, List<ImageData> images)
            {
                m_Context = context;
                // The adapter keeps the activity's own list, not a copy, so selection changes show
                // after NotifyDataSetChanged.
                m_Images = images;
            }

            public override int Count => m_Images.Count;

            public override Java.Lang.Object GetItem(int position) => m_Images[position];

            /// <summary>
            /// The id is the picture's MediaStore _id.
            /// </summary>
            public override long GetItemId(int position) => m_Images[position].Id;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled cell is reused only if it is a UniversalImageView. Any other view is
                // replaced.
                var imageView = convertView as UniversalImageView ?? new UniversalImageView(m_Context);
                imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
                var image = m_Images[position];
                imageView.ImageUrl = "file://" + image.Path;
                // Alpha is set both ways because recycled cells keep the alpha from their last
                // picture.
                imageView.Alpha = image.IsSelected ? SelectedAlpha : 1f;
                return imageView;
            }
        }
    }
}

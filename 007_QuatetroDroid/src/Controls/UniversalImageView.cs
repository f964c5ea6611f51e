using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Image view whose picture comes from a URL. Setting ImageUrl hands the URL to the shared
    /// image loader, which downloads, caches and shows it; an empty URL clears the picture and
    /// cancels any download still pending for this view.
    /// </summary>
    [Register("quatetro.droid.controls.UniversalImageView")]
    public class UniversalImageView : ImageView
    {
        private string m_ImageUrl;

        public UniversalImageView(Context context) : base(context)
        {
        }

        public UniversalImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected UniversalImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string ImageUrl
        {
            get { return m_ImageUrl; }
            set
            {
                // Recycled list rows set the same URL again; the loader already shows it.
                if (m_ImageUrl == value)
                {
                    return;
                }
                m_ImageUrl = value;

                if (string.IsNullOrEmpty(m_ImageUrl))
                {
                    // A row recycled for an item without a picture must not keep the previous
                    // item's image, nor receive it late from a download still running.
                    ImageLoader.Instance.CancelDisplayTask(this);
                    SetImageDrawable(null);
                }
                else
                {
                    ImageLoader.Instance.DisplayImage(m_ImageUrl, this);
                }
            }
        }
    }
}

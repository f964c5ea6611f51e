using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Quatetro.Droid.Controls.ViewPageIndicator
{
    /// <summary>
    /// Row of dots under a view pager, one per page, with the current page filled. It follows the
    /// pager it is attached to through SetViewPager.
    /// </summary>
    [Register("quatetro.droid.controls.viewpageindicator.CirclePageIndicator")]
    public class CirclePageIndicator : View, ViewPager.IOnPageChangeListener
    {
        private ViewPager m_ViewPager;
        private int m_CurrentPage;
        private readonly Paint m_PaintPageFill = new Paint { AntiAlias = true, Color = Color.Argb(0x55, 0xFF, 0xFF, 0xFF) };
        private readonly Paint m_PaintFill = new Paint { AntiAlias = true, Color = Color.Argb(0xFF, 0xFF, 0xFF, 0xFF) };

        /// <summary>
        /// Dot radius in pixels; dots sit three radii apart, centre to centre.
        /// </summary>
        public float Radius { get; set; } = 8f;

        public Color PageColor
        {
            get { return m_PaintPageFill.Color; }
            set { m_PaintPageFill.Color = value; Invalidate(); }
        }

        public Color FillColor
        {
            get { return m_PaintFill.Color; }
            set { m_PaintFill.Color = value; Invalidate(); }
        }

        public int CurrentPage => m_CurrentPage;

        /// <summary>
        /// Number of dots: the page count of the attached pager's adapter, or 0.
        /// </summary>
        public int PageCount => m_ViewPager?.Adapter?.Count ?? 0;

        public CirclePageIndicator(Context context) : base(context)
        {
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CirclePageIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Attaches the indicator to the pager and takes over its current page. Attaching the
        /// same pager again does nothing; a different one replaces the previous attachment.
        /// </summary>
        public void SetViewPager(ViewPager view)
        {
            if (m_ViewPager == view)
            {
                return;
            }
            m_ViewPager?.RemoveOnPageChangeListener(this);
            m_ViewPager = view;
            if (m_ViewPager != null)
            {
                m_ViewPager.AddOnPageChangeListener(this);
                m_CurrentPage = m_ViewPager.CurrentItem;
            }
            else
            {
                m_CurrentPage = 0;
            }
            Invalidate();
        }

        /// <summary>
        /// Moves the pager, and with it the filled dot, to the given page.
        /// </summary>
        public void SetCurrentItem(int item)
        {
            if (m_ViewPager == null)
            {
                throw new InvalidOperationException("ViewPager has not been bound.");
            }
            m_ViewPager.CurrentItem = item;
            m_CurrentPage = item;
            Invalidate();
        }

        /// <summary>
        /// Horizontal centre of dot <paramref name="page"/> for a view of the given width: the
        /// row of dots is centred between the paddings. With radius 8, 3 pages and a 100 pixel
        /// wide view without padding, the centres are 26, 50 and 74.
        /// </summary>
        public float GetDotCenterX(int page, int pageCount, int width, int paddingLeft, int paddingRight)
        {
            float spacing = Radius * 3;
            float rowWidth = (pageCount * 2 * Radius) + ((pageCount - 1) * Radius);
            float left = paddingLeft + ((width - paddingLeft - paddingRight) / 2.0f) - (rowWidth / 2.0f) + Radius;
            return left + (page * spacing);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            int count = PageCount;
            if (count == 0)
            {
                return;
            }

            float centerY = PaddingTop + Radius;
            for (int i = 0; i < count; i++)
            {
                canvas.DrawCircle(GetDotCenterX(i, count, Width, PaddingLeft, PaddingRight), centerY, Radius, m_PaintPageFill);
            }
            int current = Math.Min(Math.Max(m_CurrentPage, 0), count - 1);
            canvas.DrawCircle(GetDotCenterX(current, count, Width, PaddingLeft, PaddingRight), centerY, Radius, m_PaintFill);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageSelected(int position)
        {
            m_CurrentPage = position;
            Invalidate();
        }
    }
}

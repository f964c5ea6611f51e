using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content.Res;

namespace Quatetro.Droid.Controls.SwipeListView
{
    /// <summary>
    /// Styled attributes that recycle themselves when disposed, so a using block can scope them.
    /// Enumerating yields the indices of the attributes the layout actually set.
    /// </summary>
    public class DisposableTypedArray : IDisposable, IEnumerable<int>
    {
        private TypedArray m_TypedArray;

        public DisposableTypedArray(TypedArray typedArray)
        {
            m_TypedArray = typedArray;
        }

        /// <summary>
        /// Number of attributes the layout set; 0 when nothing was obtained.
        /// </summary>
        public int IndexCount => m_TypedArray?.IndexCount ?? 0;

        public int GetResourceId(int index, int defValue)
        {
            return m_TypedArray != null ? m_TypedArray.GetResourceId(index, defValue) : defValue;
        }

        public IEnumerator<int> GetEnumerator()
        {
            int count = IndexCount;
            for (int i = 0; i < count; i++)
            {
                yield return m_TypedArray.GetIndex(i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Recycles the array once; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_TypedArray != null)
            {
                m_TypedArray.Recycle();
                m_TypedArray = null;
            }
        }
    }
}

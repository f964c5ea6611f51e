// Stand-in for MvvmCross 6 binding (not served here): counting a non-generic IEnumerable.
using System.Collections;

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        public static int Count(this IEnumerable enumerable)
        {
            if (enumerable is ICollection collection)
                return collection.Count;
            var count = 0;
            var enumerator = enumerable.GetEnumerator();
            while (enumerator.MoveNext())
                count++;
            return count;
        }
    }
}

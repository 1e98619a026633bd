using System;
using System.Collections.Generic;

namespace CybeVo
{
    /// <summary>
    /// Index loops over arrays and lists.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// The first item, from index 0 up, that matches; default when none does.
        /// </summary>
        public static T FindItemByLoopAscending<T>(this IList<T> items, Func<T, bool> predicate)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (predicate(items[i]))
                    return items[i];
            }
            return default(T);
        }

        public static bool CheckContainsByLoopAscending<T>(this IList<T> items, T item)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < items.Count; i++)
            {
                if (comparer.Equals(items[i], item))
                    return true;
            }
            return false;
        }

        public static void LoopAscending<T>(this IList<T> items, Action<int, T> action)
        {
            for (int i = 0; i < items.Count; i++)
                action(i, items[i]);
        }

        public static void LoopDescending<T>(this IList<T> items, Action<int, T> action)
        {
            for (int i = items.Count - 1; i >= 0; i--)
                action(i, items[i]);
        }

        public static void ForEach<T>(this T[] items, Action<T> action)
        {
            for (int i = 0; i < items.Length; i++)
                action(items[i]);
        }

        /// <summary>
        /// Exchange sort over every pair: an earlier item i and a later item j swap when
        /// swap(items[i], items[j]) is true. (a, b) => a > b sorts ascending.
        /// </summary>
        public static void Sort<T>(this T[] items, Func<T, T, bool> swap)
        {
            for (int i = 0; i < items.Length; i++)
            {
                for (int j = i + 1; j < items.Length; j++)
                {
                    if (swap(items[i], items[j]))
                    {
                        T temp = items[i];
                        items[i] = items[j];
                        items[j] = temp;
                    }
                }
            }
        }

        public static T First<T>(this List<T> items)
        {
            return items[0];
        }

        public static T Last<T>(this List<T> items)
        {
            return items[items.Count - 1];
        }
    }
}

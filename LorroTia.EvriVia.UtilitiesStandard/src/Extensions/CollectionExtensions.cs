namespace LorroTia.EvriVia.UtilitiesStandard.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Bulk operations for collections that lack them, such as Collection and ObservableCollection.
    /// </summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (items != null)
            {
                foreach (T item in items.ToList())
                {
                    collection.Add(item);
                }
            }
        }

        /// <summary>
        /// AddRange that returns the collection, for use in expressions.
        /// </summary>
        public static TCollection AddRangeSelf<TCollection, T>(this TCollection collection, IEnumerable<T> items)
            where TCollection : ICollection<T>
        {
            collection.AddRange(items);
            return collection;
        }

        /// <summary>
        /// Removes each of the items; items may come from the collection itself.
        /// </summary>
        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (items != null)
            {
                foreach (T item in items.ToList())
                {
                    collection.Remove(item);
                }
            }
        }

        /// <summary>
        /// Removes every item that matches and returns how many were removed.
        /// </summary>
        public static int RemoveAll<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (match == null)
            {
                throw new ArgumentNullException(nameof(match));
            }

            List<T> toRemove = collection.Where(match).ToList();
            collection.RemoveRange(toRemove);
            return toRemove.Count;
        }

        /// <summary>
        /// Splits the items into consecutive lists of at most size items; only the last may be shorter.
        /// </summary>
        public static IEnumerable<IList<T>> Batch<T>(this IEnumerable<T> items, int size)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(size));
            }

            return BatchIterator(items, size);
        }

        /// <summary>
        /// A list of count items, the item for each number 1 to count made by the factory.
        /// </summary>
        public static List<T> CreateList<T>(this int count, Func<int, T> factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            return Enumerable.Range(1, Math.Max(count, 0)).Select(factory).ToList();
        }

        private static IEnumerable<IList<T>> BatchIterator<T>(IEnumerable<T> items, int size)
        {
            List<T> batch = new List<T>(size);
            foreach (T item in items)
            {
                batch.Add(item);
                if (batch.Count == size)
                {
                    yield return batch;
                    batch = new List<T>(size);
                }
            }

            if (batch.Count > 0)
            {
                yield return batch;
            }
        }
    }
}

namespace LorroTia.EvriVia.UtilitiesStandard.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class ForEachAction
    {
        /// <summary>
        /// Runs the action for every item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            // Both checks run before any item is enumerated; an exception from action stops the
            // loop.
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}

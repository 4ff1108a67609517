using System;

namespace LorroTia.SelneRel.SwissMap.Extensions
{
    public static class WeakReferenceExtensions
    {
        /// <summary>
        /// The target, loaded again and kept when it is gone.
        /// </summary>
        public static T GetValue<T>(this WeakReference<T> reference, Func<T> load) where T : class
        {
            if (!reference.TryGetTarget(out T value) || value == null)
            {
                value = load();
                reference.SetTarget(value);
            }

            return value;
        }
    }
}

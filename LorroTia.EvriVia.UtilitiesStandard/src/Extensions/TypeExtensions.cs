namespace LorroTia.EvriVia.UtilitiesStandard.Extensions
{
    using System;

    public static class TypeExtensions
    {
        /// <summary>
        /// What default(T) gives for the type: a zeroed value type, else null.
        /// </summary>
        public static object GetDefault(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}

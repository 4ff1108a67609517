namespace LorroTia.EvriVia.UtilitiesStandard.Mapping
{
    using System.Globalization;
    using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
    using LorroTia.EvriVia.UtilitiesStandard.Properties;

    /// <summary>
    /// Converts between the values of two enums, in both directions; subclasses map each value.
    /// </summary>
    public abstract class EnumConverter<T1, T2>
    {
        /// <exception cref="EnumConversionException">The value has no counterpart.</exception>
        public T2 Convert(T1 value)
        {
            T2 convertedValue;
            if (!this.TryConvertValue(value, out convertedValue))
            {
                throw CreateException(value, typeof(T2).Name);
            }

            return convertedValue;
        }

        /// <exception cref="EnumConversionException">The value has no counterpart.</exception>
        public T1 Convert(T2 value)
        {
            T1 convertedValue;
            if (!this.TryConvertValue(value, out convertedValue))
            {
                throw CreateException(value, typeof(T1).Name);
            }

            return convertedValue;
        }

        protected abstract bool TryConvertValue(T1 value, out T2 convertedValue);

        protected abstract bool TryConvertValue(T2 value, out T1 convertedValue);

        private static EnumConversionException CreateException(object value, string targetTypeName)
        {
            return new EnumConversionException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextEnumConversionFailed, value, targetTypeName, value?.GetType().Name));
        }
    }
}

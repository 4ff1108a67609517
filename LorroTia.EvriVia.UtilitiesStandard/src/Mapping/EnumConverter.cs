namespace LorroTia.EvriVia.UtilitiesStandard.Mapping
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
    using LorroTia.EvriVia.UtilitiesStandard.Properties;

    /// <summary>
    /// Converts between the values of two enums, in both directions; subclasses map each value of at
    /// least one direction, and a direction they leave out is the other read backwards.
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

        protected virtual bool TryConvertValue(T1 value, out T2 convertedValue)
            => TryConvertBack(value, out convertedValue, (TryConvert<T2, T1>)this.TryConvertValue);

        protected virtual bool TryConvertValue(T2 value, out T1 convertedValue)
            => TryConvertBack(value, out convertedValue, (TryConvert<T1, T2>)this.TryConvertValue);

        private delegate bool TryConvert<TFrom, TTo>(TFrom value, out TTo convertedValue);

        /// <summary>The first value of the target enum whose conversion gives the value passed.</summary>
        private static bool TryConvertBack<TFrom, TTo>(TFrom value, out TTo convertedValue, TryConvert<TTo, TFrom> forward)
        {
            foreach (TTo candidate in Enum.GetValues(typeof(TTo)))
            {
                if (forward(candidate, out TFrom result) && EqualityComparer<TFrom>.Default.Equals(result, value))
                {
                    convertedValue = candidate;
                    return true;
                }
            }

            convertedValue = default(TTo);
            return false;
        }

        private static EnumConversionException CreateException(object value, string targetTypeName)
        {
            return new EnumConversionException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextEnumConversionFailed, value, targetTypeName, value?.GetType().Name));
        }
    }
}

using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;
using VelbeVik.Interface.Enum;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for converting <see cref="TaxableEntityType"/> enum.</summary>
    internal class TaxableEntityConverter : ConverterBase<TaxableEntityType, TaxableEntityType>
    {
        /// <summary>Lazy initialisation of converter.</summary>
        private static readonly Lazy<TaxableEntityConverter> lazyInstance = new Lazy<TaxableEntityConverter>(() => new TaxableEntityConverter(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>Prevents a default instance of the <see cref="TaxableEntityConverter"/> class from being created.</summary>
        private TaxableEntityConverter()
        {
        }

        /// <summary>Gets the instance of the converter.</summary>
        public static TaxableEntityConverter Instance
        {
            // ExecutionAndPublication guarantees a single instance under concurrent first access.
            get { return TaxableEntityConverter.lazyInstance.Value; }
        }

        /// <summary>Converts the passed enum value to a framework standart type <see cref="T:System.String" />.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="T:System.String" />.</returns>
        /// <exception cref="System.NotImplementedException">As this converter is only used for a <see cref="TaxableEntityType"/> the conversion to <see cref="T:System.String" /> is not needed.</exception>
        protected override string DoConvert(TaxableEntityType value)
        {
            throw new NotImplementedException();
        }

        /// <summary>Converts the passed string to a enum value.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="TaxableEntityType"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override TaxableEntityType DoConvert(string value)
        {
            TaxableEntityType result;
            // Case-sensitive member names and any numeric string are accepted, including undefined
            // numbers; null or empty input fails.
            if (!Enum.TryParse(value, out result))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(TaxableEntityType));
                // A null value is written as an empty string in the exception text.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(TaxableEntityType)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}

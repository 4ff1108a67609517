using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for converting <see cref="RealEstateTaxType"/> enum.</summary>
    internal class RealEstateTaxTypeConverter : ConverterBase<RealEstateTaxType, RealEstateTaxType>
    {
        /// <summary>Lazy initialisation of converter.</summary>
        private static readonly Lazy<RealEstateTaxTypeConverter> lazyInstance = new Lazy<RealEstateTaxTypeConverter>(() => new RealEstateTaxTypeConverter(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>Prevents a default instance of the <see cref="RealEstateTaxTypeConverter"/> class from being created.</summary>
        private RealEstateTaxTypeConverter()
        {
        }

        /// <summary>Gets the instance of the converter.</summary>
        public static RealEstateTaxTypeConverter Instance
        {
            // ExecutionAndPublication ensures exactly one instance is created even when threads
            // race on first use.
            get { return RealEstateTaxTypeConverter.lazyInstance.Value; }
        }

        /// <summary>Converts the passed enum value to a framework standart type <see cref="T:System.String" />.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="T:System.String" />.</returns>
        /// <exception cref="NotImplementedException">Method is not implemented.</exception>
        protected override string DoConvert(RealEstateTaxType value)
        {
            throw new NotImplementedException();
        }

        /// <summary>Converts the passed string to a enum value.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="RealEstateTaxType"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override RealEstateTaxType DoConvert(string value)
        {
            RealEstateTaxType result;
            // Member names are matched case-sensitively, and numeric strings are accepted even if
            // no member has that value; null or blank input fails.
            if (!Enum.TryParse(value, out result))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(RealEstateTaxType));
                // Null input is substituted with an empty string so the formatted message stays
                // readable.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(RealEstateTaxType)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}

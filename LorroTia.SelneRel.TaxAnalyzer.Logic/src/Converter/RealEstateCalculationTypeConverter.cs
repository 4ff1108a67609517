using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for converting <see cref="RealEstateCalculationType"/> enum.</summary>
    internal class RealEstateCalculationTypeConverter : ConverterBase<RealEstateCalculationType, RealEstateCalculationType>
    {
        /// <summary>Lazy initialisation of converter.</summary>
        private static readonly Lazy<RealEstateCalculationTypeConverter> lazyInstance = new Lazy<RealEstateCalculationTypeConverter>(() => new RealEstateCalculationTypeConverter(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>Prevents a default instance of the <see cref="RealEstateCalculationTypeConverter"/> class from being created.</summary>
        private RealEstateCalculationTypeConverter()
        {
        }

        /// <summary>Gets the instance of the converter.</summary>
        public static RealEstateCalculationTypeConverter Instance
        {
            // Lazy with ExecutionAndPublication guarantees a single instance even under concurrent
            // first access.
            get { return RealEstateCalculationTypeConverter.lazyInstance.Value; }
        }

        /// <summary>Converts the passed enum value to a framework standart type <see cref="T:System.String" />.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="T:System.String" />.</returns>
        /// <exception cref="NotImplementedException">Method is not implemented.</exception>
        protected override string DoConvert(RealEstateCalculationType value)
        {
            throw new NotImplementedException();
        }

        /// <summary>Converts the passed string to a enum value.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="RealEstateCalculationType"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override RealEstateCalculationType DoConvert(string value)
        {
            RealEstateCalculationType result;
            // Accepts a case-sensitive member name or any numeric text; numbers outside the
            // defined members still succeed, while null, empty or unknown names fail.
            if (!Enum.TryParse(value, out result))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(RealEstateCalculationType));
                // Null is shown as an empty string in the exception message.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(RealEstateCalculationType)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}

using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;
using VelbeVik.Interface.Enum;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for converting <see cref="RealEstateUsageType"/> enum.</summary>
    internal class RealEstateUsageConverter : ConverterBase<RealEstateUsageType, RealEstateUsageType>
    {
        /// <summary>Lazy initialisation of converter.</summary>
        private static readonly Lazy<RealEstateUsageConverter> lazyInstance = new Lazy<RealEstateUsageConverter>(() => new RealEstateUsageConverter(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>Prevents a default instance of the <see cref="RealEstateUsageConverter"/> class from being created.</summary>
        private RealEstateUsageConverter()
        {
        }

        /// <summary>Gets the instance of the converter.</summary>
        public static RealEstateUsageConverter Instance
        {
            // The lazy holder with ExecutionAndPublication creates exactly one instance across
            // threads.
            get { return RealEstateUsageConverter.lazyInstance.Value; }
        }

        /// <summary>Converts the passed enum value to a framework standart type <see cref="T:System.String" />.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="T:System.String" />.</returns>
        /// <exception cref="System.NotImplementedException">As this converter is only used for a <see cref="RealEstateUsageType"/> the conversion to <see cref="T:System.String" /> is not needed.</exception>
        protected override string DoConvert(RealEstateUsageType value)
        {
            throw new NotImplementedException();
        }

        /// <summary>Converts the passed string to a enum value.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="RealEstateUsageType"/>.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        protected override RealEstateUsageType DoConvert(string value)
        {
            RealEstateUsageType result;
            // Accepts a case-sensitive member name or any numeric string, the latter even when it
            // matches no member; null and empty fail.
            if (!Enum.TryParse(value, out result))
            {
                this.Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(RealEstateUsageType));
                // A null cell becomes an empty string in the message text.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(RealEstateUsageType)));
            }

            this.Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}

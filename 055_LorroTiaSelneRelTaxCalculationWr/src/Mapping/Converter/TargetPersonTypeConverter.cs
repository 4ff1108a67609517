using TaxCalculation = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Maps the person a calculation is for, in either direction, between the calculation's type
    /// and the engine's member. There are three matching names on each side.
    /// </summary>
    internal class TargetPersonTypeConverter : EnumConverter<TaxCalculation.TargetPersonType, EnmTargetPerson>
    {
        static TargetPersonTypeConverter instance;

        TargetPersonTypeConverter() { }

        public static TargetPersonTypeConverter Instance
        {
            // The instance is created on first access and reused after that. The constructor is
            // private, so this property is the only way to get a converter.
            get { return TargetPersonTypeConverter.instance ?? (TargetPersonTypeConverter.instance = new TargetPersonTypeConverter()); }
        }
        
        protected override bool TryConvertValue(EnmTargetPerson value, out TaxCalculation.TargetPersonType convertedValue)
        {
            TaxCalculation.TargetPersonType? result = null;

            switch (value)
            {
                case EnmTargetPerson.Citizen: result = TaxCalculation.TargetPersonType.Citizen; break;
                case EnmTargetPerson.Decedent: result = TaxCalculation.TargetPersonType.Decedent; break;
                case EnmTargetPerson.Spouse: result = TaxCalculation.TargetPersonType.Spouse; break;
            }
            // An unmatched value gives the zero value and a return of false. Callers must check
            // the return value rather than the output.
            convertedValue = result.HasValue ? result.Value : (TaxCalculation.TargetPersonType)0;

            return result.HasValue;
        }

        /// <summary>
        /// Only Citizen, Decedent and Spouse convert. Any other value returns false.
        /// </summary>
        protected override bool TryConvertValue(TaxCalculation.TargetPersonType value,
            out EnmTargetPerson convertedValue)
        {
            EnmTargetPerson? result = null;

            switch (value)
            {
                case TaxCalculation.TargetPersonType.Citizen: result = EnmTargetPerson.Citizen; break;
                case TaxCalculation.TargetPersonType.Decedent: result = EnmTargetPerson.Decedent; break;
                case TaxCalculation.TargetPersonType.Spouse: result = EnmTargetPerson.Spouse; break;
            }
            convertedValue = result.HasValue ? result.Value : (EnmTargetPerson)0;

            return result.HasValue;
        }
    }
}

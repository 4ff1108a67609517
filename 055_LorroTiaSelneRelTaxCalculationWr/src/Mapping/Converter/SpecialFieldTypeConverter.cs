using TaxCalculation = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Maps the engine's special input fields to the calculation's field types. Several pairs have
    /// different names on each side, so the mapping cannot be done by matching names.
    /// </summary>
    internal class SpecialFieldTypeConverter : EnumConverter<TaxCalculation.SpecialFieldType, EnmSpecialField>
    {
        static SpecialFieldTypeConverter instance;

        SpecialFieldTypeConverter() { }

        public static SpecialFieldTypeConverter Instance
        {
            // The instance is created on first access and reused after that. The constructor is
            // private, so this property is the only way to get a converter.
            get { return SpecialFieldTypeConverter.instance ?? (SpecialFieldTypeConverter.instance = new SpecialFieldTypeConverter()); }
        }

        /// <summary>
        /// Returns false, and the zero value from GetValueOrDefault, for any engine field that has
        /// no case below.
        /// </summary>
        protected override bool TryConvertValue(EnmSpecialField value, out TaxCalculation.SpecialFieldType convertedValue)
        {
            TaxCalculation.SpecialFieldType? result = null;

            switch (value)
            {
                case EnmSpecialField.CitizenDateOfBirth: result = TaxCalculation.SpecialFieldType.CitizenDateOfBirth; break;
                case EnmSpecialField.CitizenStateDomicile: result = TaxCalculation.SpecialFieldType.CitizenStateDomicile; break;
                // The engine's citizen "state of principal residence" field corresponds to the
                // shorter CitizenState type. The reverse method maps it back the same way.
                case EnmSpecialField.CitizenStateOfPrincipalResidence: result = TaxCalculation.SpecialFieldType.CitizenState; break;
                case EnmSpecialField.DateOfDeath: result = TaxCalculation.SpecialFieldType.DateOfDeath; break;
                case EnmSpecialField.SpouseDateOfBirth: result = TaxCalculation.SpecialFieldType.SpouseDateOfBirth; break;
                // The engine's spouse date of death is the predeceased spouse's date of death on
                // the calculation side. The reverse method has the matching case.
                case EnmSpecialField.SpouseDateOfDeath: result = TaxCalculation.SpecialFieldType.DateOfDeathOfPredeceasedSpouse; break;
                case EnmSpecialField.SpouseStateDomicile: result = TaxCalculation.SpecialFieldType.SpouseStateOfDomicile; break;
                case EnmSpecialField.StateOfDomicile: result = TaxCalculation.SpecialFieldType.StateOfDomicile; break;
                case EnmSpecialField.StateOfPrincipalResidence: result = TaxCalculation.SpecialFieldType.StateOfPrincipalResidence; break;
                case EnmSpecialField.TaxPaymentDate: result = TaxCalculation.SpecialFieldType.TaxPaymentDate; break;
                case EnmSpecialField.CitizenSpecialCircumstance: result = TaxCalculation.SpecialFieldType.CitizenSpecialCircumstance; break;
            }
            // GetValueOrDefault gives the enum's zero value when nothing matched. That value is
            // meaningful only when the method returns true.
            convertedValue = result.GetValueOrDefault();

            return result.HasValue;
        }

        /// <summary>
        /// This is the inverse of the method above. Each case must pair the same two members so
        /// that a value survives a round trip.
        /// </summary>
        protected override bool TryConvertValue(TaxCalculation.SpecialFieldType value,
            out EnmSpecialField convertedValue)
        {
            EnmSpecialField? result = null;

            switch (value)
            {
                case TaxCalculation.SpecialFieldType.CitizenDateOfBirth: result = EnmSpecialField.CitizenDateOfBirth; break;
                case TaxCalculation.SpecialFieldType.CitizenState: result = EnmSpecialField.CitizenStateOfPrincipalResidence; break;
                case TaxCalculation.SpecialFieldType.CitizenStateDomicile: result = EnmSpecialField.CitizenStateDomicile; break;
                case TaxCalculation.SpecialFieldType.DateOfDeath: result = EnmSpecialField.DateOfDeath; break;
                case TaxCalculation.SpecialFieldType.DateOfDeathOfPredeceasedSpouse: result = EnmSpecialField.SpouseDateOfDeath; break;
                case TaxCalculation.SpecialFieldType.SpouseDateOfBirth: result = EnmSpecialField.SpouseDateOfBirth; break;
                case TaxCalculation.SpecialFieldType.SpouseStateOfDomicile: result = EnmSpecialField.SpouseStateDomicile; break;
                case TaxCalculation.SpecialFieldType.StateOfDomicile: result = EnmSpecialField.StateOfDomicile; break;
                case TaxCalculation.SpecialFieldType.StateOfPrincipalResidence: result = EnmSpecialField.StateOfPrincipalResidence; break;
                case TaxCalculation.SpecialFieldType.TaxPaymentDate: result = EnmSpecialField.TaxPaymentDate; break;
                case TaxCalculation.SpecialFieldType.CitizenSpecialCircumstance: result = EnmSpecialField.CitizenSpecialCircumstance; break;
            }
            convertedValue = result.GetValueOrDefault();

            return result.HasValue;
        }
    }
}

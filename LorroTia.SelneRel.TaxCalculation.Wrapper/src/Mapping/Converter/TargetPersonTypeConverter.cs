/*
 * Translates the target person between the calculation's TargetPersonType and the engine's
 * EnmTargetPerson, using the same nullable switch and lazily created shared instance as the other
 * converters.
 */
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Maps the person a calculation is for, in either direction, between the calculation's type
    /// and the engine's member: the leading and second person are the engine's Person1 and Person2.
    /// </summary>
    internal class TargetPersonTypeConverter : EnumConverter<TaxCalculation.BusinessObjects.Enums.TargetPersonType, EnmTargetPerson>
    {
        static TargetPersonTypeConverter instance;

        TargetPersonTypeConverter() { }

        public static TargetPersonTypeConverter Instance
        {
            // Creates the converter on the first read and returns the stored one afterwards.
            get { return TargetPersonTypeConverter.instance ?? (TargetPersonTypeConverter.instance = new TargetPersonTypeConverter()); }
        }
        
        /// <summary>
        /// BothPersons has no single target person and returns false.
        /// </summary>
        protected override bool TryConvertValue(EnmTargetPerson value, out TaxCalculation.BusinessObjects.Enums.TargetPersonType convertedValue)
        {
            TaxCalculation.BusinessObjects.Enums.TargetPersonType? result = null;

            // Only Person1 and Person2 have cases; any other engine value leaves result null.
            switch (value)
            {
                case EnmTargetPerson.Person1:
                    result = TaxCalculation.BusinessObjects.Enums.TargetPersonType.Leading;
                    break;
                case EnmTargetPerson.Person2:
                    result = TaxCalculation.BusinessObjects.Enums.TargetPersonType.Second;
                    break;
            }

            // On no match the out value is TargetPersonType's zero value, which callers must not
            // read as a chosen person.
            convertedValue = result ?? default(TaxCalculation.BusinessObjects.Enums.TargetPersonType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(TaxCalculation.BusinessObjects.Enums.TargetPersonType value, out EnmTargetPerson convertedValue)
        {
            EnmTargetPerson? result = null;

            // Only Leading and Second map; any other TargetPersonType value returns false with the
            // out value at EnmTargetPerson's zero value.
            switch (value)
            {
                case TaxCalculation.BusinessObjects.Enums.TargetPersonType.Leading:
                    result = EnmTargetPerson.Person1;
                    break;
                case TaxCalculation.BusinessObjects.Enums.TargetPersonType.Second:
                    result = EnmTargetPerson.Person2;
                    break;
            }

            convertedValue = result ?? default(EnmTargetPerson);

            // For example Second yields Person2 and true.
            return result.HasValue;
        }
    }
}

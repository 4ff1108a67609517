/*
 * Translates the coefficient status between the EnmCoefficientStatus enum and the
 * CoefficientStatusType business enum in both directions. A single converter instance is created
 * lazily and reused. Each TryConvertValue overload switches over Actual, Provisional and
 * PreviousYear and assigns the same-named member of the other enum. For any other input the
 * nullable result stays null, the out value becomes the enum default and the method returns false.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using VelbeVik;

    /// <summary>
    /// Converts the coefficient status between the engine and the application; both sides name
    /// the same three states (actual, provisional, previous year).
    /// </summary>
    public class CoefficientStatusTypeConverter : EnumConverter<TaxCalculation.BusinessObjects.Common.CoefficientStatusType, EnmCoefficientStatus>
    {
        /// <summary>
        /// Cached instance, created by the Instance getter.
        /// </summary>
        private static CoefficientStatusTypeConverter _instance;

        private CoefficientStatusTypeConverter()
        {
        }

        /// <summary>
        /// Lazily creates the converter on first use; later calls return the same object.
        /// </summary>
        public static CoefficientStatusTypeConverter Instance => _instance ?? (_instance = new CoefficientStatusTypeConverter());

        protected override bool TryConvertValue(EnmCoefficientStatus value, out TaxCalculation.BusinessObjects.Common.CoefficientStatusType convertedValue)
        {
            TaxCalculation.BusinessObjects.Common.CoefficientStatusType? result = null;

            switch (value)
            {
                case EnmCoefficientStatus.Actual:
                    result = TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Actual;
                    break;
                case EnmCoefficientStatus.Provisional:
                    result = TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Provisional;
                    break;
                case EnmCoefficientStatus.PreviousYear:
                    result = TaxCalculation.BusinessObjects.Common.CoefficientStatusType.PreviousYear;
                    break;
            }

            // Example: Provisional sets result, so the out value is Provisional and the method
            // returns true; an undefined numeric value leaves result null, giving the default and
            // false.
            convertedValue = result ?? default(TaxCalculation.BusinessObjects.Common.CoefficientStatusType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(TaxCalculation.BusinessObjects.Common.CoefficientStatusType value, out EnmCoefficientStatus convertedValue)
        {
            EnmCoefficientStatus? result = null;

            switch (value)
            {
                case TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Actual:
                    result = EnmCoefficientStatus.Actual;
                    break;
                case TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Provisional:
                    result = EnmCoefficientStatus.Provisional;
                    break;
                case TaxCalculation.BusinessObjects.Common.CoefficientStatusType.PreviousYear:
                    result = EnmCoefficientStatus.PreviousYear;
                    break;
            }

            // The fallback mirrors the other overload, so both directions signal an unknown input
            // the same way.
            convertedValue = result ?? default(EnmCoefficientStatus);

            return result.HasValue;
        }
    }
}

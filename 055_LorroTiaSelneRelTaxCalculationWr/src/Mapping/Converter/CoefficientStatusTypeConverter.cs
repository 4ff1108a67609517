namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using VelbeVik;

    /// <summary>
    /// Converts the coefficient status between the engine and the application. Unknown is a real
    /// member that maps successfully, so it is different from the false result returned for an
    /// unlisted value.
    /// </summary>
    public class CoefficientStatusTypeConverter : EnumConverter<TaxCalculation.BusinessObjects.Common.CoefficientStatusType, EnmCoefficientStatus>
    {
        private static CoefficientStatusTypeConverter _instance;

        private CoefficientStatusTypeConverter()
        {
        }

        public static CoefficientStatusTypeConverter Instance => _instance ?? (_instance = new CoefficientStatusTypeConverter());

        protected override bool TryConvertValue(EnmCoefficientStatus value, out TaxCalculation.BusinessObjects.Common.CoefficientStatusType convertedValue)
        {
            // Generic, Individual and Unknown are mapped one to one. Any other value returns false
            // with the default.
            switch (value)
            {
                case EnmCoefficientStatus.Generic:
                    convertedValue = TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Generic;
                    return true;

                case EnmCoefficientStatus.Individual:
                    convertedValue = TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Individual;
                    return true;

                case EnmCoefficientStatus.Unknown:
                    convertedValue = TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Unknown;
                    return true;

                default:
                    convertedValue = default(TaxCalculation.BusinessObjects.Common.CoefficientStatusType);
                    return false;
            }
        }

        protected override bool TryConvertValue(TaxCalculation.BusinessObjects.Common.CoefficientStatusType value, out EnmCoefficientStatus convertedValue)
        {
            // The mirror of the switch above. A new status needs a case in both switches.
            switch (value)
            {
                case TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Generic:
                    convertedValue = EnmCoefficientStatus.Generic;
                    return true;

                case TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Individual:
                    convertedValue = EnmCoefficientStatus.Individual;
                    return true;

                case TaxCalculation.BusinessObjects.Common.CoefficientStatusType.Unknown:
                    convertedValue = EnmCoefficientStatus.Unknown;
                    return true;

                default:
                    convertedValue = default(EnmCoefficientStatus);
                    return false;
            }
        }
    }
}

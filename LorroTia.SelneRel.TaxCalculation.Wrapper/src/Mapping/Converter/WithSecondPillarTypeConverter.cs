using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Converts who of the taxpayers has a second pillar (occupational pension) between the application and the engine.
    /// </summary>
    public class WithSecondPillarTypeConverter : EnumConverter<WithSecondPillarType, EnmWithSecondPillar>
    {
        private static WithSecondPillarTypeConverter _instance;

        private WithSecondPillarTypeConverter()
        {
        }

        public static WithSecondPillarTypeConverter Instance
        {
            get { return _instance ?? (_instance = new WithSecondPillarTypeConverter()); }
        }

        protected override bool TryConvertValue(EnmWithSecondPillar value, out WithSecondPillarType convertedValue)
        {
            WithSecondPillarType? result = null;

            switch (value)
            {
                case EnmWithSecondPillar.None:
                    result = WithSecondPillarType.None;
                    break;
                case EnmWithSecondPillar.OnePartnerOrSingle:
                    result = WithSecondPillarType.OnePartnerOrSingle;
                    break;
                case EnmWithSecondPillar.TwoPartners:
                    result = WithSecondPillarType.TwoPartners;
                    break;
            }

            convertedValue = result ?? default(WithSecondPillarType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(WithSecondPillarType value, out EnmWithSecondPillar convertedValue)
        {
            EnmWithSecondPillar? result = null;

            switch (value)
            {
                case WithSecondPillarType.None:
                    result = EnmWithSecondPillar.None;
                    break;
                case WithSecondPillarType.OnePartnerOrSingle:
                    result = EnmWithSecondPillar.OnePartnerOrSingle;
                    break;
                case WithSecondPillarType.TwoPartners:
                    result = EnmWithSecondPillar.TwoPartners;
                    break;
            }

            convertedValue = result ?? default(EnmWithSecondPillar);

            return result.HasValue;
        }
    }
}

/*
 * Maps TotalType values from the tax-calculation result model onto the ProvisionAnalysis
 * TotalisationType by overriding TryConvertValue of the EnumConverter base class. It uses the same
 * lazily created single Instance and private constructor as ProviderTypeConverter.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
    public class TotalisationTypeConverter : EnumConverter<TotalisationType, LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.TotalType>
    {
        private static TotalisationTypeConverter instance;

        private TotalisationTypeConverter()
        {
        }

        public static TotalisationTypeConverter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TotalisationTypeConverter();
                }

                return instance;
            }
        }

        protected override bool TryConvertValue(LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.TotalType value, out TotalisationType convertedValue)
        {
            // Source values 1 to 4 map in order to Today, AfterChildren, Retirement and
            // RetirementBoth. Zero and every other number fall to the default branch, which
            // returns false with default(TotalisationType).
            switch (value)
            {
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.TotalType)1:
                    convertedValue = TotalisationType.Today;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.TotalType)2:
                    convertedValue = TotalisationType.AfterChildren;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.TotalType)3:
                    convertedValue = TotalisationType.Retirement;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.TotalType)4:
                    convertedValue = TotalisationType.RetirementBoth;
                    return true;
                default:
                    convertedValue = default(TotalisationType);
                    return false;
            }
        }
    }
}

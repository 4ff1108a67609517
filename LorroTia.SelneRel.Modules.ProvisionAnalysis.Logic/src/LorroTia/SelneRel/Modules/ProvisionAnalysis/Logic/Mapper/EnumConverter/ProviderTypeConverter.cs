/*
 * Maps ProviderType values from the tax-calculation result model onto the ProvisionAnalysis
 * data-model ProviderType by overriding TryConvertValue of the EnumConverter base class. Each
 * source value is matched by its underlying integer, cast in the case label. A matched value
 * yields a named target member and true. One shared converter is reached through Instance, and the
 * private constructor keeps other code from creating more.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
    public class ProviderTypeConverter : EnumConverter<LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType, ProviderType>
    {
        private static ProviderTypeConverter instance;

        private ProviderTypeConverter()
        {
        }

        /// <summary>
        /// Creates the converter on the first read and returns that same object on every later
        /// read.
        /// </summary>
        public static ProviderTypeConverter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProviderTypeConverter();
                }

                return instance;
            }
        }

        /// <summary>
        /// Because cases match by number, the result depends only on the source's underlying
        /// values, not its member names. Fourteen case groups cover fifteen source values. 200 is
        /// listed before 190, which does not change matching.
        /// </summary>
        protected override bool TryConvertValue(LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType value, out ProviderType convertedValue)
        {
            switch (value)
            {
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)0:
                    convertedValue = ProviderType.NotSet;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)10:
                    convertedValue = ProviderType.Oasi;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)20:
                    convertedValue = ProviderType.AccidentInsurance;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)30:
                // Both 30 and 31 map to AdditionalAccidentInsurance, so two source values share
                // one target member.
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)31:
                    convertedValue = ProviderType.AdditionalAccidentInsurance;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)40:
                    convertedValue = ProviderType.Lob;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)50:
                    convertedValue = ProviderType.LobCadre;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)80:
                    convertedValue = ProviderType.Income;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)130:
                    convertedValue = ProviderType.LobEnclosing;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)160:
                    convertedValue = ProviderType.FinanceRealEstate;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)170:
                    convertedValue = ProviderType.FinanceSecurity;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)180:
                    convertedValue = ProviderType.FinanceMisc;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)200:
                    convertedValue = ProviderType.Bank;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)190:
                    convertedValue = ProviderType.Policy;
                    return true;
                case (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType)210:
                    convertedValue = ProviderType.BridgingPension;
                    return true;
                // Any unlisted number returns false with the target's default value. Callers must
                // check the returned flag rather than rely on convertedValue.
                default:
                    convertedValue = default(ProviderType);
                    return false;
            }
        }
    }
}

/*
 * Translates the tax calculation's result benefit type into the analysis data model's benefit type
 * of the same name. It is reached through one cached instance, which the event result builder
 * calls for every benefit it converts. The protected override supplies the per-value mapping to
 * the EnumConverter base class. A source value with no matching case converts to NotSet and
 * reports failure.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
    using DataModel;

    using LorroTia.EvriVia.UtilitiesStandard.Mapping;

    public class BenefitTypeConverter : EnumConverter<LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType, DataModel.BenefitType>
    {
        /// <summary>
        /// Created on the first read of Instance and returned on every later read.
        /// </summary>
        private static BenefitTypeConverter instance;

        /// <summary>
        /// Private, so Instance is the only way to obtain a converter.
        /// </summary>
        private BenefitTypeConverter()
        {
        }

        public static BenefitTypeConverter Instance
        {
            // The null-coalescing assignment creates the converter only while the field is still
            // null; after that, the stored object is returned.
            get { return instance ?? (instance = new BenefitTypeConverter()); }
        }

        /// <summary>
        /// Each of the twenty listed source members maps to the target member with the same name.
        /// Source NotSet is one of them, so it maps to NotSet and counts as a success.
        /// </summary>
        protected override bool TryConvertValue(LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType value, out DataModel.BenefitType convertedValue)
        {
            // Nullable, so that after the switch an unmatched value can be told apart from an
            // explicit NotSet.
            DataModel.BenefitType? type = null;

            // There is no default case. A value outside the listed members, such as a new source
            // member or an integer cast to the enum, falls through with type still null.
            switch (value)
            {
                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.NotSet:
                    type = DataModel.BenefitType.NotSet;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.Asset:
                    type = DataModel.BenefitType.Asset;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.BankAccount:
                    type = DataModel.BenefitType.BankAccount;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.DisabilityPension:
                    type = DataModel.BenefitType.DisabilityPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.DisabilityChildrenPension:
                    type = DataModel.BenefitType.DisabilityChildrenPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.DeathCapital:
                    type = DataModel.BenefitType.DeathCapital;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.DisabilityCapital:
                    type = DataModel.BenefitType.DisabilityCapital;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.Income:
                    type = DataModel.BenefitType.Income;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.LobMinimalPension:
                    type = DataModel.BenefitType.LobMinimalPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.OrphanPension:
                    type = DataModel.BenefitType.OrphanPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.RetirementCapital:
                    type = DataModel.BenefitType.RetirementCapital;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.RetirementChildrenPension:
                    type = DataModel.BenefitType.RetirementChildrenPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.RetirementPension:
                    type = DataModel.BenefitType.RetirementPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.SurvivorIndemnification:
                    type = DataModel.BenefitType.SurvivorIndemnification;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.SurvivorPension:
                    type = DataModel.BenefitType.SurvivorPension;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.WageContinuation:
                    type = DataModel.BenefitType.WageContinuation;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.DailyAllowance:
                    type = DataModel.BenefitType.DailyAllowance;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.AssetIncome:
                    type = DataModel.BenefitType.AssetIncome;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.SurrenderValue:
                    type = DataModel.BenefitType.SurrenderValue;
                    break;

                case LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType.BridgingPension:
                    type = DataModel.BenefitType.BridgingPension;
                    break;
            }

            // The out value must be assigned on every path, so an unmatched value still yields
            // NotSet.
            convertedValue = type ?? DataModel.BenefitType.NotSet;

            // True for every listed member, including NotSet, and false only when no case matched.
            return type.HasValue;
        }
    }
}

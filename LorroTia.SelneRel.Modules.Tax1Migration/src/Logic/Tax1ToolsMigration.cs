using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Mapping;
using LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Logic
{
    /// <summary>
    /// Reads the calculators of the Tax1 tools (LoB, annuity and withdrawal plan, OASI) from the
    /// loaded data. The calculators get no family; the migration assigns the dossier's family.
    /// </summary>
    internal class Tax1ToolsMigration
    {
        /// <summary>
        /// Plan ids in the data file: "1" is the leading person, "2" the second.
        /// </summary>
        private const string ID_PERSON_LEADING = "1";
        private const string ID_PERSON_SECOND = "2";

        private readonly SelneRelData data;

        /// <summary>
        /// Null data is rejected here, so the readers below use it without further checks.
        /// </summary>
        public Tax1ToolsMigration(SelneRelData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            this.data = data;
        }

        public LobCalculator ReadLobCalculatorData(bool isLight)
        {
            return new LobCalculatorMapper().Map(this.data, null, isLight);
        }

        public OasiNonGainful ReadOasiNonGainfulCalculatorData()
        {
            return new OasiNonGainfulMapper().Map(this.data, null);
        }

        public OasiBenefitCalculator ReadOasiBenefitCalculatorData()
        {
            return new OasiBenefitsMapper().Map(this.data, null);
        }

        /// <summary>
        /// Each plan is looked up by its id. A missing plan leaves that side of the result null,
        /// and SingleOrDefault throws if two plans share an id.
        /// </summary>
        public LifeAnnuityWithdrawalPlanCalculator ReadLifeAnnuityWithdrawalPlanCalculatorData()
        {
            var result = new LifeAnnuityWithdrawalPlanCalculator();
            // Ordinal matching means an id such as "01" or " 1" is not found.
            var leading = this.data.LeibrenteEntnahmeplan.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_LEADING, StringComparison.Ordinal));
            if (leading != null)
            {
                result.LifeAnnuityWithdrawalPlanCalculatorPlanLeading = MapPlan(leading, true);
            }

            var second = this.data.LeibrenteEntnahmeplan.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_SECOND, StringComparison.Ordinal));
            if (second != null)
            {
                result.LifeAnnuityWithdrawalPlanCalculatorPlanSecond = MapPlan(second, false);
            }

            return result;
        }

        /// <summary>
        /// The leading flag comes from which id matched, not from the source row.
        /// </summary>
        private static LifeAnnuityWithdrawalPlanCalculatorPlan MapPlan(SelneRelDataLeibrenteEntnahmeplan source, bool isLeading)
        {
            // The cast to int drops the fraction of the yearly withdrawal amount, so 1500.75
            // becomes 1500.
            return new LifeAnnuityWithdrawalPlanCalculatorPlan
            {
                IsLeading = isLeading,
                CalculationTarget = LifeAnnuityWithdrawalPlanCalculationTargetTypeMapper.Map(source.Ziel),
                CapitalStartYear = MappingHelper.ParseIntValue(source.BezugsJahr, 0),
                CapitalStartValue = MappingHelper.ParseDecimalValue(source.KapitalHeute, 0),
                CapitalPlanYear = MappingHelper.ParseIntValue(source.PlanJahr, 0),
                CapitalPlanValue = MappingHelper.ParseDecimalValue(source.KapitalPlan, 0),
                CapitalYield = MappingHelper.ParseDecimalValue(source.ErwRenditeKap, 0),
                // "optSofort" marks an annuity that starts at once.
                IsLifeAnnuityDeferred = !MappingHelper.ParseBool(source.optSofort, true),
                LifeAnnuityStartYear = MappingHelper.ParseIntValue(source.JahrErsteRente, 0),
                LifeAnnuityRate = MappingHelper.ParseDecimalValue(source.Rentensatz, 0),
                WithdrawalPlanDuration = MappingHelper.ParseDecimalValue(source.AnzBezJahre, 0),
                WithdrawalPlanYield = MappingHelper.ParseDecimalValue(source.ErwRenditeEP, 0),
                WithdrawalPlanYearlyValue = (int)MappingHelper.ParseDecimalValue(source.BetragJahrEP, 0)
            };
        }
    }
}

/*
 * Holds the individual-account calculation. It has nullable income and educational-credit totals,
 * split into until-today and from-today-until-retirement, plus per-age entries, admission year,
 * missing years and two relevant incomes. It implements IBusinessResultObject and exports the
 * entries as a child list.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    [Serializable]
    public class OasiIndividualAccountResult : IBusinessResultObject
    {
        /// <summary>
        /// Creating the entry collection here means a new instance can be added to at once without
        /// a null check. A caller can still replace it, including with null, through the public
        /// setter.
        /// </summary>
        public OasiIndividualAccountResult()
        {
            OasiIndividualAccountEntryResults = new Collection<OasiIndividualAccountEntryResult>();
        }

        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        /// <summary>
        /// The six totals are nullable, so "not computed" stays distinct from zero.
        /// </summary>
        [ExportableValue("incomeUntilTodayTotal")]
        public Decimal? IncomeUntilTodayTotal { get; set; }

        [ExportableValue("incomeFromTodayUntilRetirementTotal")]
        public Decimal? IncomeFromTodayUntilRetirementTotal { get; set; }

        [ExportableValue("educationalCreditsUntilTodayTotal")]
        public Decimal? EducationalCreditsUntilTodayTotal { get; set; }

        [ExportableValue("educationalCreditsFromTodayUntilRetirementTotal")]
        public Decimal? EducationalCreditsFromTodayUntilRetirementTotal { get; set; }

        [ExportableValue("educationalCreditsCorrectionUntilTodayTotal")]
        public Decimal? EducationalCreditsCorrectionUntilTodayTotal { get; set; }

        [ExportableValue("educationalCreditsCorrectionFromTodayUntilRetirementTotal")]
        public Decimal? EducationalCreditsCorrectionFromTodayUntilRetirementTotal { get; set; }

        [ExportableChildList("oasiIndividualAccountEntries", "oasiIndividualAccountEntry")]
        public Collection<OasiIndividualAccountEntryResult> OasiIndividualAccountEntryResults { get; set; }

        /// <summary>
        /// AdmissionYear and MissingYears repeat the two fields of OasiSimplifiedResult.
        /// </summary>
        [ExportableValue("admissionYear")]
        public Int32 AdmissionYear { get; set; }

        [ExportableValue("missingYears")]
        public Int32 MissingYears { get; set; }

        [ExportableValue("riskRelevantIncome")]
        public Decimal RiskRelevantIncome { get; set; }

        [ExportableValue("retirementRelevantIncome")]
        public Decimal RetirementRelevantIncome { get; set; }
    }
}

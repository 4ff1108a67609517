/*
 * Holds one tax year's computed tax figures: taxable bases and resulting taxes as plain decimals,
 * plus CantonFederal pairs for the child deduction, total deductions, income and debt. Every
 * reference-typed member starts initialised, so none of them is null on a new instance unless a
 * caller sets it so.
 */
using VelbeVik.Models.Common;
using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class TaxDataResult
    {
        public int TaxYear { get; set; }

        public decimal DeductionAssets { get; set; }
        public decimal TotalAssetCanton { get; set; }
        public decimal TaxableIncomeFederal { get; set; }
        public decimal TaxableIncomeCanton { get; set; }
        public decimal TaxableAssets { get; set; }

        /// <summary>
        /// TaxesTotal is a separate stored value; this class does not derive it from the three
        /// taxes beside it.
        /// </summary>
        public decimal TaxesIncomeFederal { get; set; }
        public decimal TaxesIncomeCantonMunicipalityParish { get; set; }
        public decimal TaxesAssets { get; set; }
        public decimal TaxesTotal { get; set; }

        public CantonFederal ChildDeduction { get; set; } = new CantonFederal();
        /// <summary>
        /// Starts empty; it holds one IncomeDeductionResult for each entry added.
        /// </summary>
        public List<IncomeDeductionResult> DeductionResults { get; set; } = new List<IncomeDeductionResult>();
        public CantonFederal TotalDeductionsCantonFederal { get; set; } = new CantonFederal();
        public CantonFederal TotalIncomeCantonFederal { get; set; } = new CantonFederal();
        public CantonFederal TotalDebtCantonFederal { get; set; } = new CantonFederal();
    }
}

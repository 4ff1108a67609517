/*
 * Input for an ordinary tax calculation: lists of incomes, assets and children, household-wide
 * deduction amounts with separate canton and federal corrections, and per-person figures for the
 * leading and second person. The lists are not initialised, so each one is null until it is set.
 */
using System.Collections.Generic;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class OrdinaryTaxDto
    {
        public List<IncomeItemDto> Incomes { get; set; }
        public List<AssetItemDto> Assets { get; set; }

        public List<ChildDto> Children { get; set; }

        // General deductions
        public decimal DeductionDebtInterests { get; set; }
        public decimal DeductionMaintenancePayments { get; set; }
        public decimal DeductionHealthCareCosts { get; set; }
        public decimal DeductionOtherDeductions { get; set; }
        public decimal DeductionCorrectionCanton { get; set; }
        public decimal DeductionCorrectionFederal { get; set; }

        // Specific deductions for the leading person
        public OrdinaryTaxPersonDto OrdinaryTaxLeading { get; set; }

        // Specific deductions for the second person
        public OrdinaryTaxPersonDto OrdinaryTaxSecond { get; set; }
    }
}

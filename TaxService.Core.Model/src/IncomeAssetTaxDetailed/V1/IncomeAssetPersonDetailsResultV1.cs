/*
 * Holds the occupational and instruction deductions computed for one person, each as a cantonal
 * and a federal amount; the calculation result holds one for the leading person and one for the
 * second person.
 */
namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    public class IncomeAssetPersonDetailsResultV1
    {
        public decimal DeductionOccupationsCanton { get; set; }

        public decimal DeductionOccupationsFederal { get; set; }

        public decimal DeductionsSecondaryIncomeCanton { get; set; }

        public decimal DeductionsSecondaryIncomeFederal { get; set; }

        public decimal DeductionsTravelCostsCanton { get; set; }

        public decimal DeductionsTravelCostsFederal { get; set; }

        public decimal DeductionsOccupationalExpensesTotalCanton { get; set; }

        public decimal DeductionsOccupationalExpensesTotalFederal { get; set; }

        public decimal DeductionsInstructionCanton { get; set; }

        public decimal DeductionsInstructionFederal { get; set; }
    }
}

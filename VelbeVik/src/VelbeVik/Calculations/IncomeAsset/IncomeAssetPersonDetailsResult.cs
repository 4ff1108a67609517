/*
 * Holds one person's deduction amounts as matching canton and federal pairs for occupations,
 * secondary income, travel costs, instruction and the occupational expenses total. It only stores
 * the values; nothing here computes or checks the total against its parts.
 */
using Providence.Calculation.Data;

namespace VelbeVik.Calculations.IncomeAsset {
    public class IncomeAssetPersonDetailsResult {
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

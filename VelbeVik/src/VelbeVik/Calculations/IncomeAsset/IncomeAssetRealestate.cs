/*
 * Holds one property's taxable value, rental income, effective expenses and construction year for
 * income and asset calculations.
 */
namespace VelbeVik.Calculations.IncomeAsset {
    public class IncomeAssetRealestate {
        public decimal TaxableValue { get; set; }
        public decimal RentalIncome { get; set; }
        public decimal EffectiveExpenses { get; set; }
        public int ConstructionYear { get; set; }
    }
}

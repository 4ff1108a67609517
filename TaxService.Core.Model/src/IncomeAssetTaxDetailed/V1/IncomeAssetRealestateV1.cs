/*
 * Describes one property in a calculation's RealEstates list; its four values are plain inputs
 * with no logic or validation.
 */
namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    
    /// <summary>
    /// Veranlagungstabellen S.37
    /// </summary>
    public class IncomeAssetRealestateV1
    {
        public decimal TaxableValue { get; set; }

        public decimal RentalIncome { get; set; }

        public decimal EffectiveExpenses { get; set; }

        public int ConstructionYear { get; set; }
    }
}

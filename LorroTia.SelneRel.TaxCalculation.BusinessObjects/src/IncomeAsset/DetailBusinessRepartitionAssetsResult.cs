/*
 * Carries business-asset figures for DetailBusinessResult.RepartitionAssets: the business assets,
 * opening and liquidation balances, outside capital at liquidation, and allocations at closure and
 * commencement. All are decimals that default to 0, and the class has no ExportableValue keys.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    public class DetailBusinessRepartitionAssetsResult
    {
        public decimal BusinessAssets { get; set; }

        /// <summary>
        /// Eröffnungsbilanz
        /// </summary>
        public decimal OpeningBalance { get; set; }

        /// <summary>
        /// Liquidationsbilanz
        /// </summary>
        public decimal LiquidationBalance { get; set; }

        /// <summary>
        /// Fremdkapital bei Geschäftsaufgabe
        /// </summary>
        public decimal OutsideCapitalLiquidation { get; set; }

        public decimal BusinessAllocationClosure { get; set; }

        public decimal BusinessAllocationCommencement { get; set; }
    }
}

/*
 * Serializable graphic block data that extends the basic block with an asset tax amount, exported
 * under the key assetTax.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    using System;

    using SelneRel.BusinessObjects.Export;

    using Common.Reporting;

    [Serializable]
    public class IAGraphicBlockData : BasicGraphicBlockData
    {
        private decimal assetTax;

        [ExportableValue("assetTax")]
        public decimal AssetTax
        {
            get { return assetTax; }
            set { assetTax = value; }
        }
    }
}

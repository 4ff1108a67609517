using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// How a financial asset is used in the analysis: all of it available, invested, or real
    /// estate.
    /// </summary>
    [Serializable]
    public enum FinancialAssetType
    {
        MaxAvailable,
        Investment,
        RealEstate
    }
}

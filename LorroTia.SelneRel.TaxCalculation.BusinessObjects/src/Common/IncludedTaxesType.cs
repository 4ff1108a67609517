using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// Taxes and rates a progression shows; any combination can be chosen.
    /// </summary>
    [Serializable]
    [Flags]
    public enum IncludedTaxesType
    {
        Federal = 1,
        Canton = 2,
        Municipality = 4,
        Parish = 8,
        MarginalTaxRate = 16,
        AverageTaxRate = 32
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// How final a tax coefficient is: set for the year, provisional, or carried over from the year
    /// before.
    /// </summary>
    [Serializable]
    public enum CoefficientStatusType
    {
        Actual = 0,
        Provisional = 1,
        PreviousYear = 2
    }
}

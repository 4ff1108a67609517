using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Kind of an OASI retirement pension period.
    /// </summary>
    [Serializable]
    public enum RetirementPensionType
    {
        Single,
        Couple,
        Old
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    /// <summary>
    /// Interval of a periodic benefit.
    /// </summary>
    [Serializable]
    public enum PeriodicityType
    {
        Monthly,
        Yearly
    }
}

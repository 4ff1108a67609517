using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Period over which real-estate gains are added up before the tax is applied; the numbers follow the tax engine's.
    /// </summary>
    [Serializable]
    public enum CumulationPeriodType
    {
        None = 0,
        Anniversary = 1,
        Calendar = 2
    }
}

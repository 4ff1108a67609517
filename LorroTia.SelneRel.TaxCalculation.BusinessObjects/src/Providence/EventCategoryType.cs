using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Category of an analysed event; several can be combined.
    /// </summary>
    [Serializable]
    [Flags]
    public enum EventCategoryType
    {
        Retirement = 1,
        Disability = 2,
        Death = 4,
        Orphan = 8
    }
}

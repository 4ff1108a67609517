using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Category of an analysed event, or the pillars a calculation covers; several can be combined.
    /// </summary>
    [Serializable]
    [Flags]
    public enum EventCategoryType
    {
        Retirement = 1,
        Disability = 2,
        Death = 4,
        Orphan = 8,
        FirstPillar = 16,
        SecondPillar = 32,
        ThirdPillar = 64,
        Projection = 128
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// The taxpayer of a couple a value belongs to.
    /// </summary>
    [Serializable]
    public enum TargetPersonType
    {
        Leading,
        Second
    }
}

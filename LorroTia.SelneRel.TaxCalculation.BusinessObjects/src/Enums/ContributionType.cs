using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Social security contributions deducted from a gross wage; several can be combined.
    /// </summary>
    [Serializable]
    [Flags]
    public enum ContributionType
    {
        NotSet = 0,
        OASI_Balance = 1,
        CI = 2,
        UVG_normal = 4,
        NBU = 8
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Where the tax engine found its tax data files.
    /// </summary>
    [Serializable]
    public enum TaxDataLocationType
    {
        ApplicationDirectory
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Fixed yearly amounts the tax data holds, looked up by year.
    /// </summary>
    [Serializable]
    public enum FixValueType
    {
        MaxThirdPillarWithSecondPillar,
        MaxThirdPillarWithoutSecondPillar
    }
}

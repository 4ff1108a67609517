using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Source of a benefit: the three pillars, earned income or financial assets.
    /// </summary>
    [Serializable]
    public enum PillarType
    {
        NotSet,
        FirstPillar,
        SecondPillar,
        ThirdPillar,
        Finance,
        Income
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// How many taxpayers of the household are insured in a second pillar; the numbers follow the tax engine's.
    /// </summary>
    [Serializable]
    public enum WithSecondPillarType
    {
        None = 0,
        OnePartnerOrSingle = 1,
        TwoPartners = 2
    }
}

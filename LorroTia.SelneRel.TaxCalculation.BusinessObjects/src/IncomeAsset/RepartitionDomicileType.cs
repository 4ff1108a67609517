using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Role of a domicile in the inter-cantonal repartition: main tax domicile, business location or
    /// real-estate location.
    /// </summary>
    [Serializable]
    public enum RepartitionDomicileType
    {
        Main,
        Business,
        RealEstate
    }
}

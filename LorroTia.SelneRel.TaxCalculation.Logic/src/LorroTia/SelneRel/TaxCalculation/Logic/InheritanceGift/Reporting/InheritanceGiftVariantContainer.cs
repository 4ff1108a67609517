using System;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting
{

    /// <summary>
    /// Represents a container, which is used for printing inheritance/gift variants.
    /// </summary>
    [Serializable]
    public class InheritanceGiftVariantContainer : ReportDataContainer
    {
    }
}

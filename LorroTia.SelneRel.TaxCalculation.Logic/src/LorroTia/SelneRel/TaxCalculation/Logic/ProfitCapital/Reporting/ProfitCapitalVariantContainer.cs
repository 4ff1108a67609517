using LorroTia.SelneRel.ReportingInterfaces.Engine;
using System;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting
{
    /// <summary>
    /// data container to make the variant compare data publicly accessible across all logic layer
    /// </summary>
    [Serializable]
    public class ProfitCapitalVariantContainer : ReportDataContainer
    {
    }
}

using LorroTia.SelneRel.ReportingInterfaces.Engine;
using System;

namespace LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting
{
    /// <summary>
    /// Class to hold the data for the released tax document
    /// </summary>
    [Serializable]
    public class RealestateGainVariantContainer : ReportDataContainer
    {
    }
}

namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting
{
    using OxyPlot;

    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// The graphic data.
    /// </summary>
    public class GraphicData
    {
    }
}

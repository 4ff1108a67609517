using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting
{
    /// <summary>
    /// graphic block data for providence graphic
    /// </summary>
    [Serializable()]
    public class PrCGraphicBlockData : BasicGraphicBlockData
    {
        /// <summary>
        /// the net capital
        /// </summary>
        [ExportableValue("netCapital")]
        public Decimal NetCapital { get; set; }
    }
}

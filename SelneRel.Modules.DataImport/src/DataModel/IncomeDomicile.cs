using System;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// A tax domicile of a taxpayer with its income details.
    /// </summary>
    [DataModelClass]
    public class IncomeDomicile
    {
        public IncomeDomicileType DomicileType { get; set; }
        /// <summary>
        /// StartDate and EndDate are not nullable, so an unset date reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsMainTaxDomicile { get; set; }
        public string Description { get; set; }
        public DomicileData DomicileData { get; set; }
        public IncomeDetail IncomeDetails { get; set; }
    }
}

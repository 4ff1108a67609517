using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// A taxpayer of the income variant with the domiciles it is taxed in.
    /// </summary>
    [DataModelClass]
    public class IncomeTaxPayer
    {
        public IncomeTaxPayer()
        {
            // Starts empty rather than null, so callers can add domiciles straight away; the
            // setter can still replace it, including with null.
            Domiciles = new Collection<IncomeDomicile>();
        }

        public string Description { get; set; }
        public int? ChildrenCount { get; set; }
        public ChildrenResponsibilityType? ChildrenResponsibility { get; set; }
        public DenominationType? DenominationLeading { get; set; }
        public DenominationType? DenominationSecond { get; set; }
        public TariffType? Tariff { get; set; }
        public Collection<IncomeDomicile> Domiciles { get; set; }
    }
}

/*
 * Is the root of one inheritance or gift scenario in a dossier, with year, canton, municipality,
 * an optional total succession and a list of taxpayers that the constructor creates empty.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class InheritanceGiftVariant : IBusinessObject
    {
        public InheritanceGiftVariant()
        {
            this.TaxPayers = new Collection<InheritanceGiftTaxPayer>();
        }
        public int Id { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        public int DossierId { get; set; }
        public int Sequence { get; set; }
        [ExportableChildList("taxpayers", "taxpayer")]
        public Collection<InheritanceGiftTaxPayer> TaxPayers { get; set; }
        [ExportableValue("year")]
        public int Year { get; set; }
        /// <summary>
        /// The property IsGift is exported under the key isDonation. The key cannot be derived from
        /// the property name and has to be kept as written when the property is renamed.
        /// </summary>
        [ExportableValue("isDonation")]
        public bool IsGift { get; set; }
        [ExportableValue("canton", ExportableEnumKey = "cantonTypeCode")]
        public CantonType Canton { get; set; }
        [ExportableValue("municipality")]
        public string Municipality { get; set; }
        public Nullable<decimal> TotalSuccession { get; set; }
    }
}

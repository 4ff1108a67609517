/*
 * Represents one beneficiary of an inheritance or gift variant, with a relationship type, a
 * Sequence and a list of domiciles that the constructor creates empty.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class InheritanceGiftTaxPayer : IBusinessObject
    {
        public InheritanceGiftTaxPayer()
        {
            this.Domiciles = new Collection<InheritanceGiftDomicile>();
        }
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        [ExportableValue("relationshipType", ExportableEnumKey = "relationshipTypeCode")]
        public BeneficiaryType RelationshipType { get; set; }
        public int Sequence { get; set; }
        /// <summary>
        /// This id links back to the owning variant, whose TaxPayers list holds this object. It has
        /// no export attribute.
        /// </summary>
        public int InheritanceGiftVariantId { get; set; }
        [ExportableChildList("domiciles", "domicile")]
        public Collection<InheritanceGiftDomicile> Domiciles { get; set; }
    }
}

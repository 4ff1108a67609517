/*
 * Describes one domicile entry of an inheritance or gift taxpayer, with canton, municipality, real
 * estate flags, transfer tax type and a child taxable value. TaxableValue is not created here, so
 * it starts null; the child object points back through its InheritanceGiftDomicileId.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class InheritanceGiftDomicile : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        public int Sequence { get; set; }
        public int InheritanceGiftTaxPayerId { get; set; }
        [ExportableValue("isRealEstate")]
        public bool IsRealEstate { get; set; }
        /// <summary>
        /// Canton and Municipality have no export attribute here, while the variant-level canton
        /// and municipality do.
        /// </summary>
        public Nullable<CantonType> Canton { get; set; }
        public string Municipality { get; set; }
        [ExportableValue("isSelfHabitated")]
        public bool IsSelfHabitated { get; set; }
        [ExportableValue("realestateTransferTax", ExportableEnumKey = "realestateTransferTaxtTypeCode")]
        public RealestateSaleTransferTaxTariffType RealestateTransferTaxType { get; set; }
        [ExportableChildObject("taxableValues")]
        public InheritanceGiftTaxableValue TaxableValue { get; set; }
    }
}

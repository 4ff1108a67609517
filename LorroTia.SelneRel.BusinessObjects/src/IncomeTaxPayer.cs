/*
 * Represents one taxpayer of an income variant, with a list of domiciles and one repartition
 * object each for income and assets. The constructor creates the list and both repartition
 * objects, so callers can add domiciles or set allocations right after construction. This holds
 * only as long as nothing assigns null through the public setters.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeTaxPayer : IBusinessObject
    {
        public IncomeTaxPayer()
        {
            this.Domiciles = new Collection<IncomeDomicile>();
            this.IncomeTaxPayerRepartitionIncome = new IncomeTaxPayerRepartitionIncome();
            this.IncomeTaxPayerRepartitionAssets = new IncomeTaxPayerRepartitionAssets();
        }
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int IncomeVariantId { get; set; }
        /// <summary>
        /// Collection keeps domiciles in the order they were added. Each IncomeDomicile also
        /// carries its own Sequence value, which is a separate number from its position in the
        /// list.
        /// </summary>
        [ExportableChildList("domiciles", "domicile")]
        public Collection<IncomeDomicile> Domiciles { get; set; }
        public AssignedPersonsType AssignedPersons { get; set; }
        public Nullable<TariffType> TariffFederation { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        public Nullable<DenominationType> DenominationLeading { get; set; }
        public Nullable<DenominationType> DenominationSecond { get; set; }
        public Nullable<int> ChildrenCount { get; set; }
        public Nullable<ChildrenResponsibilityType> ChildrenResponsibility { get; set; }
        [ExportableChildObject("incomeTaxPayerRepartitionIncome")]
        public IncomeTaxPayerRepartitionIncome IncomeTaxPayerRepartitionIncome { get; set; }
        [ExportableChildObject("incomeTaxPayerRepartitionAssets")]
        public IncomeTaxPayerRepartitionAssets IncomeTaxPayerRepartitionAssets { get; set; }
    }
}

/*
 * Describes one tax domicile of an income taxpayer: its period, type, cantonal tariff, domicile
 * data, taxable values, income details and a list of credits and payments. The constructor sets
 * the type to Main and creates the domicile data, the taxable values and an empty payment list, so
 * these start non-null. IncomeDetails is left null until a caller assigns it.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeDomicile : IBusinessObject
    {
        public IncomeDomicile()
        {
            DomicileType = IncomeDomicileType.Main;
            this.DomicileData = new DomicileData();
            this.TaxableValues = new IncomeTaxableValue();
            this.CreditsPayments = new Collection<IncomeCreditsPayments>();
        }
        [ExportableValue("description")]
        public string Description { get; set; }
        public Nullable<TariffType> TariffCanton { get; set; }
        /// <summary>
        /// Id is the export primary key. IncomeTaxPayerId links the domicile back to its owning
        /// taxpayer and has no export attribute.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int IncomeTaxPayerId { get; set; }
        [ExportableChildObject("domicileData", ExcelExportName = "domicile")]
        public DomicileData DomicileData { get; set; }
        [ExportableChildObject("taxableValues")]
        public IncomeTaxableValue TaxableValues { get; set; }
        [ExportableChildObject("incomeDetails", ExcelExportName = "details")]
        public IncomeDetail IncomeDetails { get; set; }
        [ExportableValue("domicileType", ExportableEnumKey = "domicileTypeCode")]
        public IncomeDomicileType DomicileType { get; set; }
        /// <summary>
        /// StartDate and EndDate are non-nullable, so an unset date reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        [ExportableValue("startDate")]
        public System.DateTime StartDate { get; set; }
        [ExportableValue("endDate")]
        public System.DateTime EndDate { get; set; }
        public int Sequence { get; set; }
        [ExportableValue("isMainTaxDomicile")]
        public bool IsMainTaxDomicile { get; set; }
        [ExportableChildList("creditsPayments", "payment")]
        public Collection<IncomeCreditsPayments> CreditsPayments { get; set; }
    }
}

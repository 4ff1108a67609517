/*
 * Is the root of one income calculation variant in a dossier, holding the year, an optional family
 * and a leading and a second taxpayer. The constructor sets Year to the current year of the local
 * clock. It creates neither taxpayer nor the family, so all three start null.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.EvriVia.Logging;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeVariant : IBusinessObject
    {
        public IncomeVariant()
        {
            Year = DateTime.Today.Year;
        }
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int DossierId { get; set; }
        public Nullable<int> FamilyId { get; set; }
        [ObjectDumpIgnore]
        [ExportableChildObject("family")]
        public Family Family { get; set; }
        [ExportableValue("year")]
        public int Year { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        /// <summary>
        /// Both taxpayers share the Excel export name taxpayer and differ only by the export
        /// suffixes _1 and _2.
        /// </summary>
        [ExportableChildObject("taxpayerLeading", ExportSuffix = "_1", ExcelExportName = "taxpayer")]
        public IncomeTaxPayer TaxPayerLeading { get; set; }
        [ExportableChildObject("taxpayerSecond", ExportSuffix = "_2", ExcelExportName = "taxpayer")]
        public IncomeTaxPayer TaxPayerSecond { get; set; }
        public Nullable<PartnershipType> Partnership { get; set; }
        public int Sequence { get; set; }
    }
}

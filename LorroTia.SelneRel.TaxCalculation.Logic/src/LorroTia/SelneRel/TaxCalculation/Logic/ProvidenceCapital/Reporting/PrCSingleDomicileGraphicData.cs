/*
 * Holds one serializable graphic data record: a description, canton, municipality, parish and
 * federal tax amounts, and net capital. Each value is a plain settable property tagged with its
 * own exportable-value key.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting
{
    using System;

    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
    using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

    /// <summary>
    /// The Serializable attribute lets runtime serializers persist instances, including the members
    /// inherited from GraphicData.
    /// </summary>
    [Serializable]
    public class PrCSingleDomicileGraphicData : GraphicData
    {
        [ExportableValueAttribute("description")]
        public string Description { get; set; }

        [ExportableValueAttribute("cantonTax")]
        public decimal CantonTax { get; set; }

        [ExportableValueAttribute("municipalityTax")]
        public decimal MunicipalityTax { get; set; }

        [ExportableValueAttribute("parishTaxTotal")]
        public decimal ParishTaxTotal { get; set; }

        [ExportableValueAttribute("federalTax")]
        public decimal FederalTax { get; set; }

        [ExportableValueAttribute("netCapital")]
        public decimal NetCapital { get; set; }
    }
}

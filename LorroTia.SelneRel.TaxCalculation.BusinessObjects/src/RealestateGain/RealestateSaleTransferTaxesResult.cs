/*
 * A serializable breakdown of transfer taxes for one domicile. It gives buyer and seller amounts
 * at canton, municipality and combined canton-and-municipality level, each with its own total. It
 * also holds the overall canton and municipality taxes with their rates and a grand total with its
 * rate. The class holds data only; no total is computed from its parts here.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateSaleTransferTaxesResult
    {
        /// <summary>
        /// Buyer figures come first: canton, municipality, the two combined, and then the buyer
        /// total.
        /// </summary>
        [ExportableValue("cantonTaxBuyer")]
        public decimal CantonTaxBuyer { get; set; }
        [ExportableValue("municipliatyTaxBuyer")]
        public decimal MunicipliatyTaxBuyer { get; set; }
        [ExportableValue("cantonMunicipalityTaxBuyer")]
        public decimal CantonMunicipalityTaxBuyer { get; set; }
        [ExportableValue("totalTaxBuyer")]
        public decimal TotalTaxBuyer { get; set; }
        /// <summary>
        /// The seller figures follow the same order, plus TransferDueSellerTax, which is stored
        /// separately from TotalTaxSeller.
        /// </summary>
        [ExportableValue("cantonTaxSeller")]
        public decimal CantonTaxSeller { get; set; }
        [ExportableValue("municipalityTaxSeller")]
        public decimal MunicipalityTaxSeller { get; set; }
        [ExportableValue("cantonMunicipalityTaxSeller")]
        public decimal CantonMunicipalityTaxSeller { get; set; }
        [ExportableValue("totalTaxSeller")]
        public decimal TotalTaxSeller { get; set; }
        [ExportableValue("transferDueSellerTax")]
        public decimal TransferDueSellerTax { get; set; }
        /// <summary>
        /// The overall figures pair each tax with its rate: canton, municipality, and the grand
        /// total.
        /// </summary>
        [ExportableValue("cantonTax")]
        public decimal CantonTax { get; set; }
        [ExportableValue("cantonRate")]
        public decimal CantonRate { get; set; }
        [ExportableValue("municipalityTax")]
        public decimal MunicipalityTax { get; set; }
        [ExportableValue("municipalityRate")]
        public decimal MunicipalityRate { get; set; }
        [ExportableValue("totalTaxes")]
        public decimal TotalTax { get; set; }
        [ExportableValue("totalTaxRate")]
        public decimal TotalTaxRate { get; set; }
    }
}

/*
 * A serializable breakdown of real estate gain taxes for one domicile. It holds no logic; each
 * figure is only set and read by other code. Most figures come in three versions: the plain value,
 * a Seller value and a Buyer value. Each is exported under a key with the matching suffix. The
 * blocks follow one another in order: an optional holding period, the overall totals and rates, a
 * canton unitary tax, and then the canton, municipality and parish figures.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateSaleGainTaxesResult
    {
        /// <summary>
        /// Years and Months are nullable, so they stay null when no holding period is set. Every
        /// decimal field below defaults to 0 instead.
        /// </summary>
        [ExportableValue("years")]
        public int? Years { get; set; }
        [ExportableValue("months")]
        public int? Months { get; set; }
        /// <summary>
        /// The overall tax amounts, followed by the rates that belong to them.
        /// </summary>
        [ExportableValue("totalTaxes")]
        public decimal TotalTax { get; set; }
        [ExportableValue("totalTaxSeller")]
        public decimal TotalTaxSeller { get; set; }
        [ExportableValue("totalTaxBuyer")]
        public decimal TotalTaxBuyer { get; set; }
        [ExportableValue("totalTaxRate")]
        public decimal TotalTaxRate { get; set; }
        [ExportableValue("totalTaxRateSeller")]
        public decimal TotalTaxRateSeller { get; set; }
        [ExportableValue("totalTaxRateBuyer")]
        public decimal TotalTaxRateBuyer { get; set; }
        /// <summary>
        /// The canton unitary tax is kept apart from the canton tax below. Each has its own seller
        /// and buyer values.
        /// </summary>
        [ExportableValue("cantonUnitaryTax")]
        public decimal CantonUnitaryTax { get; set; }
        [ExportableValue("cantonUnitaryTaxSeller")]
        public decimal CantonUnitaryTaxSeller { get; set; }
        [ExportableValue("cantonUnitaryTaxBuyer")]
        public decimal CantonUnitaryTaxBuyer { get; set; }
        /// <summary>
        /// The canton block: tax amount, rate, coefficient and index, each with seller and buyer
        /// values.
        /// </summary>
        [ExportableValue("cantonTax")]
        public decimal CantonTax { get; set; }
        [ExportableValue("cantonTaxSeller")]
        public decimal CantonTaxSeller { get; set; }
        [ExportableValue("cantonTaxBuyer")]
        public decimal CantonTaxBuyer { get; set; }
        [ExportableValue("cantonRate")]
        public decimal CantonRate { get; set; }
        [ExportableValue("cantonRateSeller")]
        public decimal CantonRateSeller { get; set; }
        [ExportableValue("cantonRateBuyer")]
        public decimal CantonRateBuyer { get; set; }
        [ExportableValue("cantonCoefficient")]
        public decimal CantonCoefficient { get; set; }
        [ExportableValue("cantonCoefficientSeller")]
        public decimal CantonCoefficientSeller { get; set; }
        [ExportableValue("cantonCoefficientBuyer")]
        public decimal CantonCoefficientBuyer { get; set; }
        [ExportableValue("cantonIndex")]
        public decimal CantonIndex { get; set; }
        [ExportableValue("cantonIndexSeller")]
        public decimal CantonIndexSeller { get; set; }
        [ExportableValue("cantonIndexBuyer")]
        public decimal CantonIndexBuyer { get; set; }
        /// <summary>
        /// The municipality block. It follows the canton pattern of tax, coefficient, index and
        /// rate.
        /// </summary>
        [ExportableValue("municipalityTax")]
        public decimal MunicipalityTax { get; set; }
        [ExportableValue("municipalityTaxSeller")]
        public decimal MunicipalityTaxSeller { get; set; }
        [ExportableValue("municipalityTaxBuyer")]
        public decimal MunicipalityTaxBuyer { get; set; }
        [ExportableValue("municipalityCoefficient")]
        public decimal MunicipalityCoefficient { get; set; }
        /// <summary>
        /// The seller and buyer municipality coefficients carry no ExportableValue attribute, so
        /// they have no export key. The other municipality figures do have one.
        /// </summary>
        public decimal MunicipalityCoefficientSeller { get; set; }
        public decimal MunicipalityCoefficientBuyer { get; set; }
        [ExportableValue("municipalityIndex")]
        public decimal MunicipalityIndex { get; set; }
        [ExportableValue("municipalityIndexSeller")]
        public decimal MunicipalityIndexSeller { get; set; }
        [ExportableValue("municipalityIndexBuyer")]
        public decimal MunicipalityIndexBuyer { get; set; }
        [ExportableValue("municipalityRate")]
        public decimal MunicipalityRate { get; set; }
        [ExportableValue("municipalityRateSeller")]
        public decimal MunicipalityRateSeller { get; set; }
        [ExportableValue("municipalityRateBuyer")]
        public decimal MunicipalityRateBuyer { get; set; }
        /// <summary>
        /// ParishTaxTotal is a separate field from ParishTax and ParishTaxSpouse. This class does
        /// not derive it from them.
        /// </summary>
        [ExportableValue("parishTaxTotal")]
        public decimal ParishTaxTotal { get; set; }
        [ExportableValue("parishTaxTotalSeller")]
        public decimal ParishTaxTotalSeller { get; set; }
        [ExportableValue("parishTaxTotalBuyer")]
        public decimal ParishTaxTotalBuyer { get; set; }
        [ExportableValue("parishTax")]
        public decimal ParishTax { get; set; }
        [ExportableValue("parishTaxSeller")]
        public decimal ParishTaxSeller { get; set; }
        [ExportableValue("parishTaxBuyer")]
        public decimal ParishTaxBuyer { get; set; }
        /// <summary>
        /// The parish figures add a Spouse dimension on top of seller and buyer. So the tax and the
        /// coefficient each come in six fields, covering plain, seller and buyer, with and without
        /// the spouse.
        /// </summary>
        [ExportableValue("parishTaxSpouse")]
        public decimal ParishTaxSpouse { get; set; }
        [ExportableValue("parishTaxSpouseSeller")]
        public decimal ParishTaxSpouseSeller { get; set; }
        [ExportableValue("parishTaxSpouseBuyer")]
        public decimal ParishTaxSpouseBuyer { get; set; }
        [ExportableValue("parishCoefficient")]
        public decimal ParishCoefficient { get; set; }
        [ExportableValue("parishCoefficientSeller")]
        public decimal ParishCoefficientSeller { get; set; }
        [ExportableValue("parishCoefficientBuyer")]
        public decimal ParishCoefficientBuyer { get; set; }
        [ExportableValue("parishCoefficientSpouse")]
        public decimal ParishCoefficientSpouse { get; set; }
        [ExportableValue("parishCoefficientSpouseSeller")]
        public decimal ParishCoefficientSpouseSeller { get; set; }
        [ExportableValue("parishCoefficientSpouseBuyer")]
        public decimal ParishCoefficientSpouseBuyer { get; set; }
        /// <summary>
        /// The parish rate has no spouse variants, unlike the parish tax and coefficient above.
        /// </summary>
        [ExportableValue("parishRate")]
        public decimal ParishRate { get; set; }
        [ExportableValue("parishRateSeller")]
        public decimal ParishRateSeller { get; set; }
        [ExportableValue("parishRateBuyer")]
        public decimal ParishRateBuyer { get; set; }
    }
}

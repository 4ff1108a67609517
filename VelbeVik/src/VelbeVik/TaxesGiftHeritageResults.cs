using System;

namespace VelbeVik
{
    /// <summary>
    /// Calculation results for heritage or gift taxes.
    /// </summary>
    [Serializable]
    public class TaxesGiftHeritageResults
    {
        /// <summary>
        /// Shortname of canton
        /// </summary>
        public string ShortnameCanton { get; set; }

        /// <summary>
        /// name of municipality
        /// </summary>
        public string NameMunicipality { get; set; }

        /// <summary>
        /// number according to BFS
        /// </summary>
        public int FsoNumber { get; set; }

        /// <summary>
        /// municipality is cantonal capital if true
        /// </summary>
        public bool IsCapital { get; set; }

        /// <summary>
        /// unitary basic taxe
        /// </summary>
        public decimal CantonUnitaryTax { get; set; }

        /// <summary>
        /// cantonal basic taxe
        /// </summary>
        public decimal CantonTax { get; set; }

        /// <summary>
        /// rate for <see cref="CantonTax"/>
        /// </summary>
        public decimal CantonRate { get; set; }

        /// <summary>
        /// cantonal heritage- or giftsurcharge
        /// </summary>
        public decimal CantonInheritanceTax { get; set; }

        /// <summary>
        /// rate for <see cref="CantonInheritanceTax"/>
        /// </summary>
        public decimal CantonInheritanceTaxRate { get; set; }

        /// <summary>
        /// CantonTax + CantonInheritanceTax
        /// </summary>
        public decimal TotalInheritanceTax { get; set; }

        /// <summary>
        /// rate for <see cref="TotalInheritanceTax"/>
        /// </summary>
        public decimal TotalInheritanceTaxRate { get; set; }

        /// <summary>
        /// exempted amount for $MuenstResultContainer.Nettobetrag
        /// </summary>
        public decimal Exemption { get; set; }

        /// <summary>
        /// amount NET amount, where exemption was already applied
        /// </summary>
        public decimal NetAmount { get; set; }

        /// <summary>
        /// total municipality surcharge
        /// </summary>
        public decimal MunicipalityTax { get; set; }

        /// <summary>
        /// true if municipality surcharge is implemented
        /// </summary>
        public bool MunicipalityTaxImplemented { get; set; }

        /// <summary>
        /// rate for <see cref="MunicipalityTax"/>
        /// </summary>
        public decimal MunicipalityRate { get; set; }

        /// <summary>
        /// is always 0 for heritage
        /// </summary>
        public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// is always 0 for heritage
        /// </summary>
        public decimal TaxDifference { get; set; }

        /// <summary>
        /// TotalInheritanceTax + Tax for municipality
        /// </summary>
        public decimal TotalTax { get; set; }

        /// <summary>
        /// rate for <see cref="TotalTax"/>
        /// </summary>
        public decimal TotalTaxRate { get; set; }
    }
}

using System;
using VelbeVik.Interface;

namespace VelbeVik
{
    /// <summary>
    ///     All results for calculation of taxes providence.
    /// </summary>
    [Serializable]
    public class TaxesProvidenceCapitalResults
    {
        // results to be filled 
        // from TaxInfo - don't change it - gives UI and sum of TaxX
        public decimal CantonMunicipalityParishTaxTotal { get; set; }
        /// <summary>
        /// Unlike the other results classes, these setters are public, so any caller can overwrite
        /// a computed value.
        /// </summary>
        public decimal TaxTotal { get; set; }
        public decimal CapitalFederation { get; set; }
        public decimal CapitalCanton { get; set; }
        public decimal FederalRatedefCapital { get; set; }
        public decimal FederalPensionRate { get; set; }
        public decimal FederalRatedefIncome { get; set; }
        public decimal FederalTax { get; set; }
        public decimal FederalRate { get; set; } // Sum(Eidg): Steuer / imposable Einkommen
        public decimal FederalMarginalRate { get; set; }
        public decimal CantonPensionRate { get; set; }
        public decimal CantonRatedefCapital { get; set; }
        public decimal CantonUnitaryTax { get; set; }
        public decimal CantonUnitaryTaxRate { get; set; }
        public decimal CantonRatedefIncome { get; set; }
        public decimal CantonTax { get; set; }
        public decimal CantonRate { get; set; } // Summe der Abgaben und Steuern des Kantons (Einfache Steuer und Steuerzuschlagsteuer usw.) : imposable Einkommen
        public decimal CantonMarginalRate { get; set; }
        public decimal CantonCoefficient { get; set; }
        public string CantonCoefficientText { get; set; }
        public decimal CantonIndex { get; set; }
        public decimal MunicipalityTax { get; set; }
        public decimal MunicipalityCoefficient { get; set; }
        public string MunicipalityCoefficientText { get; set; }
        public decimal MunicipalityIndex { get; set; }
        public decimal MunicipalityRate { get; set; } // mittlerer Steuersatz für Gemeindeabgaben
        public decimal MunicipalityMarginalRate { get; set; }

        //ParishTax = ParishTaxTotal/2
        public decimal ParishTaxTotal { get; set; }
        /// <summary>
        /// ParishTax is half of ParishTaxTotal, as the comment above states; a total of 1,200 gives
        /// 600 here.
        /// </summary>
        public decimal ParishTax { get; set; }
        public decimal ParishTaxSpouse { get; set; }
        public decimal ParishCoefficient { get; set; }
        public string ParishCoefficientText { get; set; }
        public decimal ParishCoefficientSpouse { get; set; }
        public string ParishCoefficientSpouseText { get; set; }
        public decimal ParishRate { get; set; } // mittlerer Steuersatz für Kirchgemeindeabgaben
        public decimal ParishMarginalRate { get; set; }

        // durchschnittliche Steuerbelastung für Eidgenossenschaft, Kanton, Gemeinde und Kirchgemeinde (in %)
        public decimal AverageTaxRate // durchschnittliche Steuerbelastung
        {
            // AverageTaxRate and its federal and canton variants have no setter and always return
            // -1, whatever the other fields hold. Read the settable rate properties for computed
            // values.
            get { return decimal.MinusOne; }
        }

        public decimal AverageTaxRateFederal
        {
            get { return decimal.MinusOne; }
        }

        public decimal AverageTaxRateCanton
        {
            get { return decimal.MinusOne; }
        }

        /// <summary>
        /// Unlike the average rates above, these are plain settable values and carry whatever the
        /// calculation writes.
        /// </summary>
        public decimal MarginalTaxRate { get; set; }
        public decimal TotalTaxRate { get; set; }
        public decimal TaxDifference { get; set; }
        public decimal NetCapital { get; set; } // Netto-Vermögen (Satzbestimmend)
        public TaxCoefficientsIncomeAsset TaxCoefficients { get; set; }
    }
}

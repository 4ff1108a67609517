namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// Figures copied from the official assessment; all are nullable so that unused inputs can be
    /// omitted per canton and year.
    /// </summary>
    public class IncomeTaxParametersV2
    {
        /// <summary>
        /// Income taxes: taxable income federation (Bund), this is the 'drittletzte Ziffer' (third to last digit) of the official income tax bill (Veranlagungsverfügung).
        /// </summary>
        public decimal? TaxableIncomeFederation { get; set; }

        /// <summary>
        /// Income taxes: taxable income canton, , this is the 'vorletzte Ziffer' (second to last digit) of the official income tax bill (Veranlagungsverfügung).
        /// </summary>
        public decimal? TaxableIncomeCanton { get; set; }

        /// <summary>
        /// Income taxes: ratedef_vereinfachung federation (Bund) (valid for canton BE before 2019), this is the 4th to last digit of the official income tax bill (Veranlagungsverfügung)   
        /// </summary>
        public decimal? RatedefIncomeFederation { get; set; }

        /// <summary>
        /// ncome taxes: ratedef_vereinfachung canton (valid for canton BE before 2019), this is the 3rd to last digit of the official income tax bill (Veranlagungsverfügung), subtracted by the ratedef_vereinfachung for federation
        /// </summary>
        public decimal? RatedefIncomeCanton { get; set; }

        /// <summary>
        /// Income taxes: qualified dividend income federation (Bund) (valid for federation after 2019), this is the 6th last digit resp. the 3rd digit after the radedef_vereinfachung entry
        /// </summary>
        public decimal? QualDividendFederation { get; set; }

        /// <summary>
        /// Income taxes: qualified dividend income canton (valid for federation after 2019), this is the 5th last digit resp. the 4th digit after the radedef_vereinfachung entry
        /// </summary>
        public decimal? QualDividendCanton { get; set; }
    }
}

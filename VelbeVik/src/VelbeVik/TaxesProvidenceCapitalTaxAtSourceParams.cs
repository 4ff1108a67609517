/*
 * Carries the inputs for taxing providence capital at source and needs only the year, the canton,
 * the two tariffs and the two capital amounts, with no municipality, parish or personal data. Its
 * constructor takes the optional refinements as nullable values and puts fixed defaults in place
 * of any left null.
 */
using System;

namespace VelbeVik
{
    /// <summary>
    ///     All params for calculation of taxes on providence.
    /// </summary>
    [Serializable]
    public class TaxesProvidenceCapitalTaxAtSourceParams
    {
        public TaxesProvidenceCapitalTaxAtSourceParams() { }

        public TaxesProvidenceCapitalTaxAtSourceParams(int year, string shortnameCanton,
            EnmTariffIncomeAssets tariff, EnmTariffIncomeAssets tariffFederation, decimal capitalFederation,
            decimal capitalCanton, decimal? ratedefFederation = null,
            decimal? ratedefCanton = null, decimal? diffAmount = null,
            bool? withTentatives = null)
        {
            ShortnameCanton = shortnameCanton;
            Tariff = tariff;
            TariffFederation = tariffFederation;
            CapitalFederation = capitalFederation;
            CapitalCanton = capitalCanton;
            // An omitted rate-defining amount becomes -1 rather than 0, so an explicitly passed 0
            // stays distinguishable from one that was left out.
            RatedefFederation = ratedefFederation.GetValueOrDefault(-1);
            RatedefCanton = ratedefCanton.GetValueOrDefault(-1);
            // An omitted difference amount becomes 0, and an omitted tentatives flag becomes
            // false.
            DiffAmount = diffAmount.GetValueOrDefault(0);
            WithTentatives = withTentatives.GetValueOrDefault(false);
            Year = year;
        }

        // Taxpayer - all public calculations
        public int Year { get; set; }
        public string ShortnameCanton { get; set; }
        public EnmTariffIncomeAssets Tariff { get; set; }
        public EnmTariffIncomeAssets TariffFederation { get; set; }
        public decimal CapitalFederation { get; set; }
        public decimal CapitalCanton { get; set; }

        // Calculations parameters refining
        public decimal DiffAmount { get; set; }
        public bool WithTentatives { get; set; }
        public decimal RatedefFederation { get; set; }
        public decimal RatedefCanton { get; set; }
    }
}

/*
 * Gathers the inputs for a tax on a real estate gain: where the property lies, when it was bought
 * and sold, the gain to be taxed and the gain that sets the rate. Optional cost, surcharge,
 * self-habitation and denomination details come with them. The full constructor copies every
 * argument into its property unchanged, and the empty one leaves everything at its default for
 * callers that set properties one by one.
 */
using System;

namespace VelbeVik
{
    /// <summary>
    ///     All params for calculation of tax on real estate gain.
    /// </summary>
    [Serializable]
    public class TaxesRealEstateGainParams
    {
        public TaxesRealEstateGainParams() { }

        /// <summary>
        /// Only the acquisition date may be null, while the sales date is always present.
        /// Acquisition price, investments and self-habitation years default to 0, the surcharge and
        /// legal-body flags to false, the parish to null and the denomination to None.
        /// </summary>
        public TaxesRealEstateGainParams(int year, string shortnameCanton, string nameMunicipality,
            DateTime? acquisitionDate, DateTime salesDate, decimal taxableGain,
            decimal ratedefiningGain, decimal acquisitionPrice = 0, decimal valueEnhancingInvestments = 0,
            bool withoutSurcharge = false, int numYearsSelfHabitation = 0,
            Models.EnmDenomination denomination = Models.EnmDenomination.None,
            string nameParish = null, bool isLegalBody = false)
        {
            Year = year;
            ShortnameCanton = shortnameCanton;
            NameMunicipality = nameMunicipality;
            AcquisitionDate = acquisitionDate;
            SalesDate = salesDate;
            TaxableGain = taxableGain;
            RatedefiningGain = ratedefiningGain;
            AcquisitionPrice = acquisitionPrice;
            ValueEnhancingInvestments = valueEnhancingInvestments;
            WithoutSurcharge = withoutSurcharge;
            Denomination = denomination;
            NameParish = nameParish;
            NumYearsSelfHabitation = numYearsSelfHabitation;
            IsLegalBody = isLegalBody;
        }

        // Taxpayer - all public calculations
        public int Year { get; set; }
        public string ShortnameCanton { get; set; }
        public string NameMunicipality { get; set; }
        public DateTime? AcquisitionDate { get; set; }
        public DateTime SalesDate { get; set; }
        public decimal TaxableGain { get; set; }
        public decimal RatedefiningGain { get; set; }
        public decimal AcquisitionPrice { get; set; }
        public decimal ValueEnhancingInvestments { get; set; }
        public bool WithoutSurcharge { get; set; }
        public Models.EnmDenomination Denomination { get; set; }
        public string NameParish { get; set; }
        public int NumYearsSelfHabitation { get; set; }
        public bool IsLegalBody { get; set; }
    }
}

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Input of the OASI contribution calculation for non-gainfully employed persons.
    /// </summary>
    public class OasiNonGainfulParams
    {
        public int YearOfAnalyse { get; set; }

        public PartnershipType Partnership { get; set; }

        public OasiNonGainfulPersonParams PersonLeadingParams { get; set; }

        public OasiNonGainfulPersonParams PersonSecondParams { get; set; }
    }
}

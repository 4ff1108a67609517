namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Result of the OASI contribution calculation for non-gainfully employed persons.
    /// </summary>
    public class OasiNonGainfulResult
    {
        public OasiNonGainfulPersonResult PersonLeadingResult { get; set; }

        public OasiNonGainfulPersonResult PersonSecondResult { get; set; }
    }
}

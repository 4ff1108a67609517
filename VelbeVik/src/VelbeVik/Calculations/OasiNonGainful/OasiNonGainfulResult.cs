/*
 * Output counterpart to OasiNonGainfulParams, holding one result each for the leading and the
 * second person.
 */
namespace VelbeVik.Calculations.OasiNonGainful
{
    public class OasiNonGainfulResult
    {
        public OasiNonGainfulPersonResult PersonLeadingResult { get; set; }
        
        public OasiNonGainfulPersonResult PersonSecondResult { get; set; }
    }
}

/*
 * Input for the non-gainful OASI calculation of one year: the partnership status plus separate
 * person parameters for the leading and the second person.
 */
using VelbeVik.Models;

namespace VelbeVik.Calculations.OasiNonGainful
{
    /// <summary>
    /// OasiNonGainfulParams (AHV) Berechnungsgrundlage
    /// </summary>
    public class OasiNonGainfulParams 
    {
        public int YearOfAnalyse { get; set; }

        public EnmPartnership Partnership { get; set; }
        
        public OasiNonGainfulPersonParams PersonLeadingParams { get; set; }
        
        public OasiNonGainfulPersonParams PersonSecondParams { get; set; }
    }
}

using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// One tax coefficient (Steuerfuss) of a canton, municipality or parish; Factor is null when the
    /// tax data holds no value.
    /// </summary>
    [Serializable]
    public class TaxCoefficient
    {
        public decimal? Factor { get; set; }

        /// <summary>
        /// True when Factor is a percentage rather than a multiple of the simple tax.
        /// </summary>
        public bool IsPercent { get; set; }

        public CoefficientStatusType Status { get; set; }
    }
}

/*
 * Collects the calculation outputs, each paired for the leading and the second person: age and
 * retirement date, which may be unset, whether a retirement allowance is available and desired,
 * the allowance amount, and the OASI employment contribution.
 */
using System;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    public class OasiNonGainfulCalculationResult
    {
        public int? AgeLeading { get; set; }
        public int? AgeSecond { get; set; }
        public DateTime? RetiredDateLeading { get; set; }
        public DateTime? RetiredDateSecond { get; set; }
        public bool IsAllowanceRetirementAvailableLeading { get; set; }
        public bool IsAllowanceRetirementDesiredLeading { get; set; }
        public bool IsAllowanceRetirementAvailableSecond { get; set; }
        public bool IsAllowanceRetirementDesiredSecond { get; set; }
        public decimal AllowanceRetiredLeading { get; set; }
        public decimal AllowanceRetiredSecond { get; set; }
        public decimal OasiContributionEmploymentLeading { get; set; }
        public decimal OasiContributionEmploymentSecond { get; set; }
    }
}

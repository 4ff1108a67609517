/*
 * Bundles the inputs of one provision: personal settings, employments, first pillar data, and
 * separate lists of third pillar policies and accounts.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.ProvisionAnalysis.Request
{
    public class Provision
    {
        public Settings.ProvisionPersonalSettings PersonalSettings { get; set; }
        public List<EarnedIncome.Employment> Employments { get; set; }
        public FirstPillar.OasiData FirstPillar { get; set; }
        public List<ThirdPillar.ThirdPillarPolicy> ThirdPillarPolicies { get; set; }
        public List<ThirdPillar.ThirdPillarAccount> ThirdPillarAccounts { get; set; }
    }
}

/*
 * Gathers the results for one provision. These are the effective personal settings, per-employment
 * and first pillar results, and plan and third pillar totals. It also holds one EventResult for
 * each of five events: retirement, disability by accident or illness, and death by accident or
 * illness. The totals are nullable, so a total that was not produced stays null rather than zero.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.ProvisionAnalysis.Result
{
    public class ProvisionResult
    {
        public Settings.ProvisionPersonalSettingsResult ProvisionPersonalSettingsResult { get; set; }
        public List<Employment.EmploymentResult> EmploymentResults { get; set; }
        public FirstPillar.FirstPillarResult FirstPillarResult { get; set; }
        public decimal? AccidentInsuranceInsuredSalary { get; set; }
        public decimal? LobGrossIncome { get; set; }
        public decimal? LobRetirementPensionTotal { get; set; }
        public decimal? LobSurvivorsPensionIllnessTotal { get; set; }
        public decimal? LobDisabilityPensionIllnessTotal { get; set; }
        public List<ThirdPillar.ThirdPillarAccountResult> ThirdPillarAccountResults { get; set; }
        public decimal? ThirdPillarRetirementCapitalTotal { get; set; }
        public decimal? ThirdPillarDisabilityPensionTotal { get; set; }
        public decimal? ThirdPillarDeathCapitalTotal { get; set; }
        public Events.EventResult EventRetirement { get; set; }
        public Events.EventResult EventDisabilityAccident { get; set; }
        public Events.EventResult EventDisabilityIllness { get; set; }
        public Events.EventResult EventDeathAccident { get; set; }
        public Events.EventResult EventDeathIllness { get; set; }
    }
}

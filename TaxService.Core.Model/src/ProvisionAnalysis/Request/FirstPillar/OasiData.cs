/*
 * First-pillar income data. The amounts and the retirement date are nullable, while MissingYears
 * defaults to 0.
 */
using System;

namespace TaxService.Core.Model.ProvisionAnalysis.Request.FirstPillar;

public class OasiData
{
    public decimal? OasiIncomeBeforeMarriage { get; set; }
    public decimal? OasiIncomeDuringMarriage { get; set; }
    public decimal? OasiIncomeUntilRetirement { get; set; }
    public int MissingYears { get; set; }
    public DateTime? OasiRetirementDate { get; set; }
}

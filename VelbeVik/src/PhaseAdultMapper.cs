/*
 * Converts an incoming adult phase transfer object into the calculation model's PhaseAdult by
 * copying its phase id, monthly net salary change, other income change and monthly living costs
 * field by field.
 */
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

internal static class PhaseAdultMapper
{
    #region extension
    internal static PhaseAdult ToPhaseAdult(this PhaseAdultDto phaseAdultDto)
    {

        return new PhaseAdult
        {
            PhaseId = phaseAdultDto.PhaseId,
            NetSalaryChangeMonthly = phaseAdultDto.NetSalaryChangeMonthly,
            OtherIncomeChangeMonthly = phaseAdultDto.OtherIncomeChangeMonthly,
            LivingCostsMonthly = phaseAdultDto.LivingCostsMonthly,
        };
    }
    #endregion
}

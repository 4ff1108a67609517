/*
 * Combines a child's fixed data with one phase's per-child figures into a single Child model,
 * which carries exactly one PhaseChild.
 */
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

internal static class ChildMapper
{
    internal static Child MapChild(PhaseChildDto phasePayerChild, ChildDto child)
    {
        // .Date drops the time of day from the birth date, and only the five listed phase fields
        // are copied into the new PhaseChild.
        return new Child
        {
            ChildId = child.ChildId,
            DateOfBirth = child.DateOfBirth.Date,
            EducationUntilAge = child.EducationUntilAge,
            Phase = new PhaseChild
                     {
                         PhaseId = phasePayerChild.PhaseId,
                         ChildAllowance = phasePayerChild.ChildAllowance,
                         LivingCostsMonthlyLeading = phasePayerChild.LivingCostsMonthlyLeading,
                         LivingCostsMonthlySecond = phasePayerChild.LivingCostsMonthlySecond,
                         SmallHeadProportionLeading = phasePayerChild.SmallHeadProportionLeading,
                     },
        };
    }
}

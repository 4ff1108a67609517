/*
 * Holds the output of a maintenance payments calculation as three lists: one of per-phase
 * intermediate results, and one each of per-tax-year results for the leading and the second adult.
 * Each property reads and writes its backing field directly. A setter keeps the caller's list
 * reference, and it does no null check.
 */
using System.Collections.Generic;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Models.MaintenancePayments.V2;

internal class MaintenancePaymentsResults
{
    private List<FamilyPhaseIntermediateResult> _intermediateList;
    private List<AfterMaintenancePaymentsAdultTaxYearResult> _dataActualTaxYearLeading;
    private List<AfterMaintenancePaymentsAdultTaxYearResult> _dataActualTaxYearSecond;

    public List<FamilyPhaseIntermediateResult> PhaseResults
    {
        get => _intermediateList;
        set => _intermediateList = value;
    }

    public List<AfterMaintenancePaymentsAdultTaxYearResult> AdultResultsLeading
    {
        get => _dataActualTaxYearLeading;
        set => _dataActualTaxYearLeading = value;
    }

    public List<AfterMaintenancePaymentsAdultTaxYearResult> AdultResultsSecond
    {
        get => _dataActualTaxYearSecond;
        set => _dataActualTaxYearSecond = value;
    }
}

/*
 * Turns the calculation's intermediate family phase results into output results, deciding for each
 * phase which adult is the payer and which the receiver. ConvertFamilyPhases is the entry point;
 * for each phase it calls the private adult, child and living-cost converters, which copy values
 * one to one and compute nothing. The payer gets the phase's total maintenance amount and the
 * receiver the amount meant for the receiver, so one intermediate phase yields two differently
 * filled adult results.
 */
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Models;
using VelbeVik.Models.MaintenancePayments.V2;

internal static class PhaseResultMapper
{
    #region extension
    /// <summary>
    /// Keeps input order and produces one FamilyPhaseResult per intermediate phase. With
    /// reverseOrder false the leading adult becomes the payer and the second adult the receiver;
    /// with true the roles swap, so the second adult's taxes, income and living costs land in
    /// PhaseResultPayer.
    /// </summary>
    internal static List<FamilyPhaseResult> ConvertFamilyPhases(this List<FamilyPhaseIntermediateResult> familyPhaseIntermediateResults, bool reverseOrder)
    {
        // A null list gives null rather than an empty list, while an empty list gives an empty
        // list, so callers must handle both.
        if (familyPhaseIntermediateResults == null)
        {
            return null;
        }

        var familyPhaseResults = new List<FamilyPhaseResult>();
        foreach (var phaseResult in familyPhaseIntermediateResults)
        {
            PhaseResultPayer phasePayer;
            PhaseResultReceiver phaseReceiver;

            if (reverseOrder)
            {
                phasePayer = phaseResult.PhaseResultSecond.ToPhaseResultPayer(phaseResult.MaintenancePaymentTotalMonthly);

                phaseReceiver = phaseResult.PhaseResultLeading.ToPhaseResultReceiver(phaseResult.MaintenancePaymentForReceiverMonthly);
                // Living costs are set after the converters run because ToPhaseResultPayer and
                // ToPhaseResultReceiver do not copy them; the helper returns null for missing
                // costs, so LivingCostsMonthly may be null on either side.
                phaseReceiver.LivingCostsMonthly = phaseResult.PhaseResultLeading.LivingCostsMonthly.ToLivingCostsAdultResult();

                phasePayer.LivingCostsMonthly = phaseResult.PhaseResultSecond.LivingCostsMonthly.ToLivingCostsAdultResult();
            }
            else
            {
                // Same mapping as the reversed branch with the two adults exchanged; both branches
                // have to be kept in step when fields are added.
                phasePayer = phaseResult.PhaseResultLeading.ToPhaseResultPayer(phaseResult.MaintenancePaymentTotalMonthly);

                phaseReceiver = phaseResult.PhaseResultSecond.ToPhaseResultReceiver(phaseResult.MaintenancePaymentForReceiverMonthly);
                phaseReceiver.LivingCostsMonthly = phaseResult.PhaseResultSecond.LivingCostsMonthly.ToLivingCostsAdultResult();

                phasePayer.LivingCostsMonthly = phaseResult.PhaseResultLeading.LivingCostsMonthly.ToLivingCostsAdultResult();
            }

            // Phase-wide totals are copied unchanged from the intermediate result, whichever adult
            // was chosen as payer.
            var familyPhaseResult = new FamilyPhaseResult
            {
                PhaseResultPayer = phasePayer,
                PhaseResultReceiver = phaseReceiver,
                TotalIncomeOfAllPersonsMonthly = phaseResult.TotalIncomeOfAllPersonsMonthly,
                IncomeToBeDistributedMonthly = phaseResult.IncomeToBeDistributedMonthly,
                LivingCostsOfAllPersonsMonthly = phaseResult.LivingCostsOfAllPersonsMonthly,
                OverplusTotalMonthly = phaseResult.OverplusTotalMonthly,
                StartDate = phaseResult.StartDate.Date,
                EndDate = phaseResult.EndDate.Date
            };

            // Children are converted only when the list exists and holds at least one entry;
            // otherwise PhaseResultsChildren keeps whatever value the new FamilyPhaseResult starts
            // with, and ToPhaseResultChild is never handed a null list.
            if (phaseResult.PhaseResultsChildren != null && phaseResult.PhaseResultsChildren.Any())
            {
                var childResults = phaseResult.PhaseResultsChildren.ToPhaseResultChild();
                familyPhaseResult.PhaseResultsChildren = childResults;
            }

            familyPhaseResults.Add(familyPhaseResult);
        }

        return familyPhaseResults;
    }

    /// <summary>
    /// Copies each intermediate child result one to one and in order, including the child's living
    /// costs as seen from both the leading and the second adult. It iterates the list directly, so
    /// it must not be given null; its caller checks that first.
    /// </summary>
    private static List<PhaseResultChild> ToPhaseResultChild(this List<PhaseIntermediateResultChild> phaseIntermediateResultChild)
    {
        var listofPhaseResultChild = new List<PhaseResultChild>();
        foreach (var phaseResult in phaseIntermediateResultChild)
        {
            var childResult = new PhaseResultChild
            {
                LivingCostsMonthlyLeading = phaseResult.LivingCostsMonthlyLeading.ToLivingCostsChildResult(),
                LivingCostsMonthlySecond = phaseResult.LivingCostsMonthlySecond.ToLivingCostsChildResult(),
                PhaseId = phaseResult.PhaseId,
                ChildId = phaseResult.ChildId,
                ChildAllowance = phaseResult.ChildAllowance,
                TaxesReceiverMonthly = phaseResult.TaxesReceiverMonthly,
                TotalLivingCostsLeadingMonthly = phaseResult.TotalLivingCostsLeadingMonthly,
                TotalLivingCostsSecondMonthly = phaseResult.TotalLivingCostsSecondMonthly,
                TotalLivingCostsLeadingAndSecondMonthly = phaseResult.TotalLivingCostsLeadingAndSecondMonthly,
                OverplusMonthly = phaseResult.OverplusMonthly,
                NeedMonthly = phaseResult.NeedMonthly,
                NeedReceiverMonthly = phaseResult.NeedReceiverMonthly,
                MaintenancePaymentMonthly = phaseResult.MaintenancePaymentMonthly,
                IncomeAfterMaintenancePaymentMonthly = phaseResult.IncomeAfterMaintenancePaymentMonthly,
                IncomeAfterMaintenancePaymentYearly = phaseResult.IncomeAfterMaintenancePaymentYearly
            };

            listofPhaseResultChild.Add(childResult);
        }
        return listofPhaseResultChild;
    }

    /// <summary>
    /// Shared adult fields are copied as they are; MaintenancePaymentMonthly comes from the caller,
    /// which passes the phase's amount for the receiver, and living costs are filled in afterwards
    /// by ConvertFamilyPhases.
    /// </summary>
    private static PhaseResultReceiver ToPhaseResultReceiver(this PhaseIntermediateResultAdult phaseIntermediateResultAdult, decimal maintenancePaymentForReceiverMonthly)
    {
        var phaseResultReceiver = new PhaseResultReceiver
        {
            PhaseId = phaseIntermediateResultAdult.PhaseId,
            TaxesMonthly = phaseIntermediateResultAdult.TaxesMonthly,
            TotalIncomeMonthly = phaseIntermediateResultAdult.TotalIncomeMonthly,
            TotalLivingCostsMonthly = phaseIntermediateResultAdult.TotalLivingCostsMonthly,
            OverplusMonthly = phaseIntermediateResultAdult.OverplusMonthly,
            NeedMonthly = phaseIntermediateResultAdult.NeedMonthly,
            IncomeAfterMaintenancePaymentMonthly = phaseIntermediateResultAdult.IncomeAfterMaintenancePaymentMonthly,
            IncomeAfterMaintenancePaymentYearly = phaseIntermediateResultAdult.IncomeAfterMaintenancePaymentYearly,
            MaintenancePaymentMonthly = maintenancePaymentForReceiverMonthly,
        };

        return phaseResultReceiver;
    }

    /// <summary>
    /// Mirrors ToPhaseResultReceiver but stores the phase's total monthly maintenance payment in
    /// MaintenancePaymentTotalMonthly; a null adult result throws NullReferenceException here.
    /// </summary>
    private static PhaseResultPayer ToPhaseResultPayer(this PhaseIntermediateResultAdult phaseIntermediateResultAdult, decimal maintenancePaymentTotalMonthly)
    {
        var phaseResultPayer = new PhaseResultPayer
        {
            PhaseId = phaseIntermediateResultAdult.PhaseId,
            TaxesMonthly = phaseIntermediateResultAdult.TaxesMonthly,
            TotalIncomeMonthly = phaseIntermediateResultAdult.TotalIncomeMonthly,
            TotalLivingCostsMonthly = phaseIntermediateResultAdult.TotalLivingCostsMonthly,
            OverplusMonthly = phaseIntermediateResultAdult.OverplusMonthly,
            NeedMonthly = phaseIntermediateResultAdult.NeedMonthly,
            IncomeAfterMaintenancePaymentMonthly = phaseIntermediateResultAdult.IncomeAfterMaintenancePaymentMonthly,
            IncomeAfterMaintenancePaymentYearly = phaseIntermediateResultAdult.IncomeAfterMaintenancePaymentYearly,
            MaintenancePaymentTotalMonthly = maintenancePaymentTotalMonthly,
        };

        return phaseResultPayer;
    }
    #endregion

    #region Helper
    /// <summary>
    /// Returns null for null input, so a missing living-cost breakdown stays missing instead of
    /// becoming zeros; otherwise each of the eight cost items is copied.
    /// </summary>
    private static LivingCostsAdultResult ToLivingCostsAdultResult(this VelbeVik.Models.MaintenancePayments.V2.Dto.LivingCostsAdultDto livingCosts)
    {
        if (livingCosts == null)
        {
            return null;
        }

        return new LivingCostsAdultResult
        {
            BasicAmount = livingCosts.BasicAmount,
            HousingCosts = livingCosts.HousingCosts,
            HealthInsurancePremiums = livingCosts.HealthInsurancePremiums,
            SpecialHealthCareCosts = livingCosts.SpecialHealthCareCosts,
            CommunicationLumpSum = livingCosts.CommunicationLumpSum,
            MealsAwayFromHome = livingCosts.MealsAwayFromHome,
            TravelCosts = livingCosts.TravelCosts,
            InsuranceLumpSum = livingCosts.InsuranceLumpSum
        };
    }

    /// <summary>
    /// Same null rule as the adult helper; the child breakdown carries school and external child
    /// care costs instead of meals, travel and insurance.
    /// </summary>
    private static LivingCostsChildResult ToLivingCostsChildResult(this VelbeVik.Models.MaintenancePayments.V2.Dto.LivingCostsChildDto livingCosts)
    {
        if (livingCosts == null)
        {
            return null;
        }

        return new LivingCostsChildResult
        {
            BasicAmount = livingCosts.BasicAmount,
            HousingCosts = livingCosts.HousingCosts,
            HealthInsurancePremiums = livingCosts.HealthInsurancePremiums,
            SpecialHealthCareCosts = livingCosts.SpecialHealthCareCosts,
            CommunicationLumpSum = livingCosts.CommunicationLumpSum,
            SchoolCosts = livingCosts.SchoolCosts,
            ExternalChildCareCosts = livingCosts.ExternalChildCareCosts
        };
    }

    #endregion
}

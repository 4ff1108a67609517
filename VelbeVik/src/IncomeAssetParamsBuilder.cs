/*
 * Turns one adult's maintenance-payment tax data, plus separately supplied child support and
 * alimony amounts, into one income and asset calculation parameter set for a given year. The
 * method checks its input and looks up the canton and municipality from the zip code and city. It
 * then sums the person's income, deduction, asset and debt entries by type into the matching
 * fields. The LOB flag must be set from the salary sum before child support is added to net wages,
 * so the order of those steps matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models.MaintenancePayments.V2.Dto;
using VelbeVik.Models.MaintenancePayments.V2.Enums;
using Providence.Calculation.Data;
using VelbeVik.Models;

internal static class IncomeAssetParamsBuilder
{
    /// <summary>
    /// Each category is summed with Where and Sum. A null Incomes, Deductions, Assets or Debts list
    /// falls back to zero through ?? decimal.Zero, and a category with no matching entries also
    /// sums to zero.
    /// </summary>
    internal static IncomeAssetCalculationParams BuildIncomeAssetParams(int requestYear, AdultDto person,
            List<ChildDto> childs,
            decimal childSupportAmount,
            decimal alimonyRecievedAmount,
            decimal alimonyPayedAmount,
            decimal lifelongAlimonyPayedAmount)
    {
        // Both checks run before the lookup, because every field below reads through
        // person.TaxData.
        if (person == null)
        {
            throw new ArgumentNullException(nameof(person));
        }
        if (person.TaxData == null)
        {
            throw new ArgumentNullException(nameof(person.TaxData));
        }

        decimal lobSalary;
        var incomeAssetCalculationParams = new IncomeAssetCalculationParams
        {
            Year = requestYear,
            CantonMunicipality = VelbeVik.TaxCalculator.Default.GetCantonMunicipality(requestYear, (short)person.TaxData.ZipCode, person.TaxData.City),
            Partnership = EnmPartnership.Married,
            PersonLeading = new IncomeAssetPersonDetails
            {
                Denomination = person.TaxData.Denomination,
                // the summed amount represents the net wage
                NetWages = person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.Salary))
                    .Sum(n => n.Amount) ?? decimal.Zero
            }
        };

        lobSalary = ProvidenceDataProvider.Instance.GetLobMinimalSalary(requestYear);
        // The flag is based on salary entries alone. For example, with salary 20000, a threshold
        // of 22000 and child support of 5000, the flag stays false even though NetWages later
        // becomes 25000.
        incomeAssetCalculationParams.PersonLeading.HasLobContributions = incomeAssetCalculationParams.PersonLeading.NetWages >= lobSalary;
        // Child support is added only after the flag is set, so it never affects
        // HasLobContributions.
        incomeAssetCalculationParams.PersonLeading.NetWages = incomeAssetCalculationParams.PersonLeading.NetWages + childSupportAmount;
        // MiscIncome starts from the default value of the new object. Received alimony, other
        // income, family allowance, the lifelong alimony amount and Other entries are all added to
        // it in the steps below.
        incomeAssetCalculationParams.MiscIncome += alimonyRecievedAmount;

        incomeAssetCalculationParams.PersonLeading.BusinessIncome = person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.BusinessIncome)).Sum(n => n.Amount) ?? decimal.Zero;
        incomeAssetCalculationParams.PersonLeading.PensionIncome = person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.PensionIncome)).Sum(n => n.Amount) ?? decimal.Zero;
        incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + (person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.OtherIncome)).Sum(n => n.Amount) ?? decimal.Zero);
        incomeAssetCalculationParams.AssetIncome = person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.AssetIncome)).Sum(n => n.Amount) ?? decimal.Zero;

        incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + (person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.FamilyAllowance)).Sum(n => n.Amount) ?? decimal.Zero);
        incomeAssetCalculationParams.MiscIncome += lifelongAlimonyPayedAmount;
        incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + (person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.Other)).Sum(n => n.Amount) ?? decimal.Zero);

        incomeAssetCalculationParams.PersonLeading.OtherOccupationalExpenses = person.TaxData.Deductions?.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.OtherOccupationalExpenses)).Sum(n => n.Amount) ?? decimal.Zero;
        incomeAssetCalculationParams.DebtInterests = person.TaxData.Deductions?.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.InterestOnDebts)).Sum(n => n.Amount) ?? decimal.Zero;
        incomeAssetCalculationParams.ExistingMaintenanceContributions = incomeAssetCalculationParams.ExistingMaintenanceContributions + (person.TaxData.Deductions?.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.LegalDutyAlimonyChildSupport)).Sum(n => n.Amount) ?? decimal.Zero);
        incomeAssetCalculationParams.ExistingMaintenanceContributions = incomeAssetCalculationParams.ExistingMaintenanceContributions + alimonyPayedAmount;
        incomeAssetCalculationParams.PersonLeading.ThirdPillarContribution = person.TaxData.Deductions?.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.Prime3a)).Sum(n => n.Amount) ?? decimal.Zero;
        incomeAssetCalculationParams.PersonLeading.LobContributions = person.TaxData.Deductions?.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.LobContributions)).Sum(n => n.Amount) ?? decimal.Zero;
        incomeAssetCalculationParams.OtherDeductions = incomeAssetCalculationParams.OtherDeductions + (person.TaxData.Deductions?.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.OtherDeductions)).Sum(n => n.Amount) ?? decimal.Zero);
        incomeAssetCalculationParams.Assets = person.TaxData.Assets?.Where(n => !n.AssetType.Equals(MaintenancePaymentAssetType.MovableAssets)).Sum(n => n.Amount) ?? decimal.Zero;

        var rentalIncome = person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.Rent)).Sum(n => n.Amount) ?? decimal.Zero;
        var rentalIncome2 = person.TaxData.Incomes?.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.RentalValue)).Sum(n => n.Amount) ?? decimal.Zero;
        var taxableValue = person.TaxData.Assets?.Where(n => n.AssetType.Equals(MaintenancePaymentAssetType.MovableAssets)).Sum(n => n.Amount) ?? decimal.Zero;
        // A real estate entry is built when any of the three sums is non-zero. Rent and rental
        // value are combined, so 12000 rent plus 3000 rental value gives a RentalIncome of 15000.
        if (taxableValue != decimal.Zero || rentalIncome != decimal.Zero || rentalIncome2 != decimal.Zero)
        {
            var realestate = new IncomeAssetRealestate
            {
                RentalIncome = rentalIncome + rentalIncome2,
                TaxableValue = taxableValue
            };
            // This check can still fail when the two rent sums cancel out, for example 5000 and
            // -5000, and the taxable value is zero. In that case Realestates is left unassigned.
            if (realestate.RentalIncome != decimal.Zero || realestate.TaxableValue != decimal.Zero)
            {
                incomeAssetCalculationParams.Realestates = new List<IncomeAssetRealestate>() { realestate };
            }
        }
        // Debts adds up every debt entry, whatever its type.
        incomeAssetCalculationParams.Debts = person.TaxData.Debts?.Sum(n => n.Amount) ?? decimal.Zero;

        // A null or empty list leaves Children unassigned.
        if (childs != null && childs.Any())
        {
            incomeAssetCalculationParams.Children = [];
            foreach (var child in childs)
            {
                // Only the date part of each birth date is kept, so any time of day is dropped.
                incomeAssetCalculationParams.Children.Add(new VelbeVik.Interface.BusinessObjects.Child
                {
                    DateOfBirth = child.DateOfBirth.Date,
                    Id = child.ChildId,
                    EducationUntilAge = child.EducationUntilAge
                });
            }
        }
        return incomeAssetCalculationParams;
    }
}

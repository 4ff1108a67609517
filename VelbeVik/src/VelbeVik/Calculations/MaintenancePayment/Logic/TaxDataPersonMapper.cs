/*
 * Builds the input for the income and asset tax calculation from one person's maintenance-payment
 * tax data. The person is always entered as the single leading person, and the canton and
 * municipality are resolved from the tax data's zip code and city. Income, deduction and asset
 * entries are grouped by their type enum, and each group's amounts are summed into one parameter
 * field. Rental income and real estate taxable value become one real estate entry, and the
 * children, if any, are copied across.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models.Common;
using VelbeVik.Models.MaintenancePayments.V1.Dto;
using VelbeVik.Models.MaintenancePayments.V1.Enums;

namespace VelbeVik.Calculations.MaintenancePayment.Logic
{
    public static class TaxDataPersonMapper
    {
        /// <summary>
        /// Throws ArgumentNullException when person or its TaxData is null. The Incomes,
        /// Deductions, Assets and Debts collections are enumerated with LINQ, so each must be
        /// non-null. An income or deduction type that no filter matches adds nothing to any field.
        /// </summary>
        internal static IncomeAssetCalculationParams MapToCalculationParams(int calculationYear, PersonDto person, List<ChildDto> children, decimal minimalSalary)
        {
            decimal lobMinimalSalary = 0;

            if (person is null)
            {
                throw new ArgumentNullException(nameof(person));
            }

            if (person.TaxData is null)
            {
                throw new ArgumentNullException(nameof(person.TaxData));
            }

            var incomeAssetCalculationParams = new IncomeAssetCalculationParams
            {
                Year = calculationYear,
                CantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(calculationYear, (short)person.TaxData.ZipCode, person.TaxData.City),
                PersonLeading = new IncomeAssetPersonDetails
                {
                    Denomination = person.TaxData.Denomination,
                    NetWages = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.IncomeFormerLeading)).Sum(n => n.Amount)
                },
                Partnership = VelbeVik.Models.EnmPartnership.Single
            };

            // Net wages are the former-leading income total plus minimalSalary. For example,
            // entries of 30000 and 10000 plus a minimal salary of 5000 give 45000.
            incomeAssetCalculationParams.PersonLeading.NetWages += minimalSalary;

            lobMinimalSalary = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLobMinimalSalary(calculationYear);

            // This must run after minimalSalary is added, because the comparison uses the final
            // net wages. A value equal to the yearly threshold counts as having contributions:
            // with a threshold of 20000, net wages of 20000 give true.
            incomeAssetCalculationParams.PersonLeading.HasLobContributions = incomeAssetCalculationParams.PersonLeading.NetWages >= lobMinimalSalary;

            incomeAssetCalculationParams.PersonLeading.BusinessIncome = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.BusinessIncome)).Sum(n => n.Amount);
            incomeAssetCalculationParams.PersonLeading.PensionIncome = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.PensionIncome)).Sum(n => n.Amount);
            incomeAssetCalculationParams.MiscIncome = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.MiscIncome)).Sum(n => n.Amount);
            incomeAssetCalculationParams.AssetIncome = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.AssetIncome)).Sum(n => n.Amount);
            // MiscIncome was assigned a value above, and this line and the next add to it, so they
            // must stay below that assignment. Misc entries of 1000, a non-rented property of 500
            // and a tax bonus of 200 give 1700.
            incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.PropertyNotRentedOut)).Sum(n => n.Amount);
            incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.MiscTaxBonus)).Sum(n => n.Amount);
            incomeAssetCalculationParams.PersonLeading.OtherOccupationalExpenses = person.TaxData.Deductions.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.OtherOccupationalExpenses)).Sum(n => n.Amount);
            incomeAssetCalculationParams.DebtInterests = person.TaxData.Deductions.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.InterestOnDebts)).Sum(n => n.Amount);
            // Adds to whatever value the new parameter object already holds, instead of replacing
            // it. The same applies to OtherDeductions below.
            incomeAssetCalculationParams.ExistingMaintenanceContributions = incomeAssetCalculationParams.ExistingMaintenanceContributions + person.TaxData.Deductions.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.AlimonyContribution)).Sum(n => n.Amount);
            incomeAssetCalculationParams.PersonLeading.ThirdPillarContribution = person.TaxData.Deductions.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.ThirdPillarContribution)).Sum(n => n.Amount);
            incomeAssetCalculationParams.PersonLeading.LobContributions = person.TaxData.Deductions.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.LobContribution)).Sum(n => n.Amount);
            incomeAssetCalculationParams.OtherDeductions = incomeAssetCalculationParams.OtherDeductions + person.TaxData.Deductions.Where(n => n.DeductionType.Equals(MaintenancePaymentDeductionType.AdditionalDeductions)).Sum(n => n.Amount);

            // Real estate taxable value is left out here because it goes into the real estate
            // entry below, so it is not counted twice.
            incomeAssetCalculationParams.Assets = person.TaxData.Assets
                .Where(n => !n.AssetType.Equals(MaintenancePaymentAssetType.RealEstateTaxableValue))
                .Sum(n => n.Amount);

            var rentalIncomeProperties = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.PropertyRentedOut)).Sum(n => n.Amount);
            var rentalIncomeAssets = person.TaxData.Incomes.Where(n => n.IncomeType.Equals(MaintenancePaymentIncomeType.AssetRentedOut)).Sum(n => n.Amount);
            var taxableValueRealestate = person.TaxData.Assets.Where(n => n.AssetType.Equals(MaintenancePaymentAssetType.RealEstateTaxableValue)).Sum(n => n.Amount);

            // Rent from rented-out properties and from rented-out assets is combined into this one
            // entry. With 12000 and 3000, RentalIncome is 15000.
            var realestate = new IncomeAssetRealestate
            {
                RentalIncome = rentalIncomeProperties + rentalIncomeAssets,
                TaxableValue = taxableValueRealestate
            };

            // The list is created only when rent or taxable value is non-zero. Otherwise
            // Realestates keeps the value it already had on the new object.
            if (realestate.RentalIncome != 0 || realestate.TaxableValue != 0)
            {
                incomeAssetCalculationParams.Realestates = new List<IncomeAssetRealestate> { realestate };
            }

            // Debts are summed over all entries, with no filtering by type.
            incomeAssetCalculationParams.Debts = person.TaxData.Debts.Sum(n => n.Amount);

            // When children is null or empty, Children is not set. Otherwise each child is copied
            // with only its birth date, Id and education end age.
            if (children != null && children.Any())
            {
                incomeAssetCalculationParams.Children = new List<Child>();

                foreach (var child in children)
                {
                    incomeAssetCalculationParams.Children.Add(new Child
                    {
                        DateOfBirth = child.DateOfBirth,
                        Id = child.Id,
                        EducationUntilAge = child.EducationUntilAge
                    });
                }

            }

            return incomeAssetCalculationParams;
        }
    }
}

/*
 * Converts the flat legacy income and asset calculation result into the V1 TaxDataResult used for
 * maintenance payments. The single extension method copies the legacy fields unchanged into
 * canton/federal pairs, a fixed list of typed deductions, totals and tax amounts, so nothing is
 * computed or rounded here. The tax year comes from the caller and is copied as given, without any
 * check. Each call builds a new result object and reads the input without changing it.
 */
using System;
using System.Collections.Generic;
using Providence.Calculation.Data;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Models.Common;
using VelbeVik.Models.MaintenancePayments.V1.Enums;
using VelbeVik.Models.MaintenancePayments.V1.Result;

namespace VelbeVik.Calculations.MaintenancePayment.Logic
{
    /// <summary>
    /// Static holder for the extension, so it can be called as result.CreateTaxDataResult(year) on
    /// any IncomeAssetCalculationResult.
    /// </summary>
    public static class IncomeAssetCalculationResultExtension
    {
        /// <summary>
        /// Wandelt IncomeAssetCalculationResult (Legacy Model) in TaxDataResult (V1) um
        /// </summary>
        /// <param name="calculationResult"></param>
        /// <param name="taxYear"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static TaxDataResult CreateTaxDataResult(
            this IncomeAssetCalculationResult calculationResult, int taxYear)
        {
            // Only the root argument is checked. PersonLeading, TaxesIncome and TaxesAssets are
            // dereferenced below without checks, so a null in any of them raises a
            // NullReferenceException instead of this exception.
            if (calculationResult == null)
                throw new ArgumentNullException(nameof(calculationResult));

            // TotalDeductionsCantonFederal is copied from the source totals and is not summed from
            // the list entries. TotalDebts has no canton/federal split, so the same value fills
            // both sides of TotalDebtCantonFederal, and TotalAssetCanton takes TotalGrossAssets.
            // The three tax figures come from nested objects: federal income tax from
            // TaxesIncome.FederalTax, canton, municipality and parish income tax from
            // CantonMunicipalityParishTaxTotal, and asset tax from TaxesAssets.TaxTotal.
            // ChildDeduction is kept apart from the deduction list.
            return new TaxDataResult
            {
                TaxYear = taxYear,
                ChildDeduction = new CantonFederal
                {
                    AmountCanton = calculationResult.DeductionsChildrenCanton,
                    AmountFederal = calculationResult.DeductionsChildrenFederal
                },
                DeductionResults = new List<IncomeDeductionResult>
                {
                    new()
                    {
                        // The list always holds nine entries in this fixed order, one per
                        // deduction type, and each is added even when its amounts are zero.
                        // Professional expenses are the only entry read from PersonLeading; the
                        // other entries use fields on the result itself.
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsInsurancePrimesCanton,
                            AmountFederal = calculationResult.DeductionsInsurancePrimesFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionsInsurancePrimes
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionModestIncomePensionersCanton,
                            AmountFederal = calculationResult.DeductionModestIncomePensionersFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionModestIncomePensioners
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.PersonLeading.DeductionsOccupationalExpensesTotalCanton,
                            AmountFederal = calculationResult.PersonLeading.DeductionsOccupationalExpensesTotalFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.ProfessionalExpenses
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionPersonalCanton,
                            AmountFederal = calculationResult.DeductionPersonalFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionPersonalCircumstances
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsPrime3aCanton,
                            AmountFederal = calculationResult.DeductionsPrime3aFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionsPrime3a
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsLobContributionsCanton,
                            AmountFederal = calculationResult.DeductionsLobContributionsFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionsLobContributions
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsInterestOnDebtsCanton,
                            AmountFederal = calculationResult.DeductionsInterestOnDebtsFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionsInterestOnDebts
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton =
                                calculationResult.DeductionsExistingMaintenanceContributionsCanton,
                            AmountFederal =
                                calculationResult.DeductionsExistingMaintenanceContributionsFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionsExistingMaintenanceContributions
                    },
                    new()
                    {
                        DeductionResult = new CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsOtherCanton,
                            AmountFederal = calculationResult.DeductionsOtherFederal
                        },
                        DeductionType = MaintenancePaymentDeductionType.DeductionsOther
                    }
                },
                TotalDeductionsCantonFederal = new CantonFederal
                {
                    AmountCanton = calculationResult.TotalDeductionsCanton,
                    AmountFederal = calculationResult.TotalDeductionsFederal
                },
                TotalAssetCanton = calculationResult.TotalGrossAssets,
                DeductionAssets = calculationResult.DeductionAssets,
                TotalIncomeCantonFederal = new CantonFederal
                {
                    AmountCanton = calculationResult.TotalGrossIncomeCanton,
                    AmountFederal = calculationResult.TotalGrossIncomeFederal
                },
                TotalDebtCantonFederal = new CantonFederal
                {
                    AmountCanton = calculationResult.TotalDebts,
                    AmountFederal = calculationResult.TotalDebts
                },
                TaxableIncomeFederal = calculationResult.TaxableIncomeFederal,
                TaxableIncomeCanton = calculationResult.TaxableIncomeCanton,
                TaxableAssets = calculationResult.TaxableAssets,
                TaxesIncomeFederal = calculationResult.TaxesIncome.FederalTax,
                TaxesIncomeCantonMunicipalityParish = calculationResult.TaxesIncome.CantonMunicipalityParishTaxTotal,
                TaxesAssets = calculationResult.TaxesAssets.TaxTotal,
                TaxesTotal = calculationResult.TaxTotal
            };
        }
    }
}

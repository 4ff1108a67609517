/*
 * Reshapes a finished income and asset tax calculation into the TaxDataResult used by maintenance
 * payment results. The single extension method builds the whole object in one initializer: paired
 * canton and federal amounts for child deductions, a fixed list of deduction categories, income,
 * debt and deduction totals, then the taxable bases and computed taxes. Nothing is recalculated;
 * each figure is read from the calculation result as it stands, plus the tax year the caller
 * passes in.
 */
using System;
using System.Collections.Generic;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Models.Common;
using VelbeVik.Models.MaintenancePayments.V2;
using VelbeVik.Models.MaintenancePayments.V2.Enums;

namespace VelbeVik.Calculations.MaintenancePayments.Logic
{
    /// <summary>
    /// Exposes the conversion as an extension on IncomeAssetCalculationResult so it reads as a
    /// method of the result; it holds no state, so calls are independent of each other.
    /// </summary>
    public static class IncomeAssetCalculationResultExtension
    {
        /// <summary>
        /// taxYear is neither checked nor derived; it is stored as given, so the caller must pass
        /// the year the calculation belongs to.
        /// </summary>
        public static TaxDataResult CreateTaxDataResult(this IncomeAssetCalculationResult calculationResult, int taxYear)
        {
            // Only the root object is validated; PersonLeading, TaxesIncome and TaxesAssets are
            // dereferenced without checks, so a null in any of them throws NullReferenceException
            // while the initializer runs instead of an ArgumentNullException.
            if (calculationResult == null)
            {
                throw new ArgumentNullException(nameof(calculationResult));
            }

            // Most figures are wrapped in a CantonFederal pair so canton and federal values travel
            // together, while asset totals, taxable amounts and taxes are flat fields.
            // TotalDebtCantonFederal uses TotalDebts for both halves, so the two debt amounts are
            // always equal, and TotalAssetCanton is filled from TotalGrossAssets.
            var taxDataResult = new TaxDataResult
            {
                TaxYear = taxYear,
                ChildDeduction = new VelbeVik.Models.Common.CantonFederal
                {
                    AmountCanton = calculationResult.DeductionsChildrenCanton,
                    AmountFederal = calculationResult.DeductionsChildrenFederal,
                },
                DeductionResults = new List<IncomeDeductionResult>
                {
                    new IncomeDeductionResult
                    {
                        // The deduction list holds nine entries in this fixed order, one per
                        // MaintenancePaymentDeductionType used here, each pairing the canton and
                        // federal amount of that category. Occupational expenses are taken from
                        // PersonLeading only, while the other eight read values on the calculation
                        // result itself.
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsInsurancePrimesCanton,
                            AmountFederal = calculationResult.DeductionsInsurancePrimesFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.InsurancePrimes
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionModestIncomePensionersCanton,
                            AmountFederal = calculationResult.DeductionModestIncomePensionersFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.ModestIncomePensioners
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.PersonLeading.DeductionsOccupationalExpensesTotalCanton,
                            AmountFederal = calculationResult.PersonLeading.DeductionsOccupationalExpensesTotalFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.OccupationalExpenses
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionPersonalCanton,
                            AmountFederal = calculationResult.DeductionPersonalFederal,
                        },                        
                        DeductionType = MaintenancePaymentDeductionType.Personal
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsPrime3aCanton,
                            AmountFederal = calculationResult.DeductionsPrime3aFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.Prime3a
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsLobContributionsCanton,
                            AmountFederal = calculationResult.DeductionsLobContributionsFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.LobContributions
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsInterestOnDebtsCanton,
                            AmountFederal = calculationResult.DeductionsInterestOnDebtsFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.InterestOnDebts,
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsExistingMaintenanceContributionsCanton,
                            AmountFederal = calculationResult.DeductionsExistingMaintenanceContributionsFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.ExistingMaintenanceContributions,
                    },
                    new IncomeDeductionResult
                    {
                        DeductionResult = new VelbeVik.Models.Common.CantonFederal
                        {
                            AmountCanton = calculationResult.DeductionsOtherCanton,
                            AmountFederal = calculationResult.DeductionsOtherFederal,
                        },
                        DeductionType = MaintenancePaymentDeductionType.OtherDeductions
                    }
                },
                TotalDeductionsCantonFederal = new VelbeVik.Models.Common.CantonFederal()
                {
                    AmountCanton = calculationResult.TotalDeductionsCanton,
                    AmountFederal = calculationResult.TotalDeductionsFederal,
                },
                TotalAssetCanton = calculationResult.TotalGrossAssets,
                DeductionAssets = calculationResult.DeductionAssets,
                TotalIncomeCantonFederal = new VelbeVik.Models.Common.CantonFederal
                {
                    AmountCanton = calculationResult.TotalGrossIncomeCanton,
                    AmountFederal = calculationResult.TotalGrossIncomeFederal,
                },

                TotalDebtCantonFederal = new VelbeVik.Models.Common.CantonFederal
                {
                    AmountCanton = calculationResult.TotalDebts,
                    AmountFederal = calculationResult.TotalDebts,
                },

                TaxableIncomeFederal = calculationResult.TaxableIncomeFederal,
                TaxableIncomeCanton = calculationResult.TaxableIncomeCanton,
                TaxableAssets = calculationResult.TaxableAssets,
                TaxesIncomeFederal = calculationResult.TaxesIncome.FederalTax,
                TaxesIncomeCantonMunicipalityParish = calculationResult.TaxesIncome.CantonMunicipalityParishTaxTotal,
                TaxesAssets = calculationResult.TaxesAssets.TaxTotal,
                TaxesTotal = calculationResult.TaxTotal,
            };

            // A new TaxDataResult is built on each call; TaxesTotal is copied from TaxTotal, not
            // summed from the income and asset tax fields above, so it reflects whatever total the
            // calculation produced.
            return taxDataResult;
        }
    }
}

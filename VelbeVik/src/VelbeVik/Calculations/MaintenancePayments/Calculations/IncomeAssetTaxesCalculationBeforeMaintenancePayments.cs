/*
 * Runs the income and asset tax calculation separately for the leading and second adult, with no
 * maintenance amounts applied. Calculate resolves one lookup tax year and uses it for both adults.
 * For each adult with tax data and a zip/city, it selects the children linked to that adult,
 * builds the parameters and stores the converted result. An adult who fails the check leaves their
 * result property unset.
 */
using System;
using System.Threading;
using VelbeVik.Models.MaintenancePayments.V2;
using VelbeVik.Models.MaintenancePayments.V2.Dto;
using System.Collections.Generic;
using VelbeVik.Calculations.Common;
using VelbeVik.Calculations.MaintenancePayments.Logic;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Calculations.IncomeAsset;

namespace VelbeVik.Calculations.MaintenancePayments.Calculations
{
    public class IncomeAssetTaxesCalculationBeforeMaintenancePayments : ICalculator<BeforeMaintenancePaymentsTaxParameter, BeforeMaintenancePaymentsTaxResults>
    {
        /// <summary>
        /// Injected calculator that does the actual tax work. Instance wires it to
        /// IncomeAssetCalculations.Instance.
        /// </summary>
        private readonly ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations;

        /// <summary>
        /// Public, so a different income/asset calculator can be supplied outside the shared
        /// instance.
        /// </summary>
        public IncomeAssetTaxesCalculationBeforeMaintenancePayments(
            ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations)
        {
            this.incomeAssetCalculations = incomeAssetCalculations;
        }
        /// <summary>
        /// Thread-safe lazy singleton, so concurrent first access still builds only one instance.
        /// </summary>
        private static readonly Lazy<IncomeAssetTaxesCalculationBeforeMaintenancePayments> _instance =
            new Lazy<IncomeAssetTaxesCalculationBeforeMaintenancePayments>(() => new IncomeAssetTaxesCalculationBeforeMaintenancePayments(IncomeAssetCalculations.Instance),
                LazyThreadSafetyMode.ExecutionAndPublication);

        public static IncomeAssetTaxesCalculationBeforeMaintenancePayments Instance
        {
            get => _instance.Value;
        }
        public BeforeMaintenancePaymentsTaxResults Calculate(BeforeMaintenancePaymentsTaxParameter parameter)
        {
            // The requested TaxYear is mapped to the year used for tax-data lookup, and both
            // adults use that same value.
            var currentTaxYear = HelperMethods.GetYearForLookingUpTaxDataOrdinaryTaxes(parameter.TaxYear);

            // Both adult result properties start unset and are filled only when their checks pass.
            BeforeMaintenancePaymentsTaxResults result = new BeforeMaintenancePaymentsTaxResults();            
            // Null-conditional access means a missing adult, or missing tax data, skips the
            // calculation rather than throwing.
            if (parameter.AdultLeading?.TaxData != null && CommonLogic.CheckIfPersonHasZipCity(parameter.AdultLeading.TaxData))
            {                
                // Which children go to this adult depends on IsAdultLeadingReceiver, so that flag
                // decides how the children are split.
                List<ChildDto> childrenLeading = CommonLogic.GetChildrenWithLeading(parameter.IsAdultLeadingReceiver, parameter.Children);
                IncomeAssetCalculationParams incomeAssetCalculationParams = IncomeAssetParamsBuilder.BuildIncomeAssetParams(
                    currentTaxYear,
                    parameter.AdultLeading,
                    childrenLeading,
                    decimal.Zero,
                    decimal.Zero,
                    decimal.Zero,
                    decimal.Zero
                    );
                IncomeAssetCalculationResult incomeAssetResult = incomeAssetCalculations.Calculate(incomeAssetCalculationParams);
                // Builds the adult's result from the raw calculator output, using the same tax
                // year that fed the parameters.
                result.BeforeMaintenancePaymentsTaxResultsLeading = BeforeMaintenancePaymentsAdultTaxResultsExtension.CreateAdultTaxesResult(
                    parameter.AdultLeading, incomeAssetResult, currentTaxYear);
            }
                      
            // Mirrors the leading-adult branch and runs independently of it, so either adult, both
            // or neither may get a result.
            if(parameter.AdultSecond?.TaxData != null && CommonLogic.CheckIfPersonHasZipCity(parameter.AdultSecond.TaxData))
            {                
                // Uses the same receiver flag as the leading branch, but through the second-adult
                // selector.
                List<ChildDto> childrenSecond = CommonLogic.GetChildrenWithSecond(parameter.IsAdultLeadingReceiver, parameter.Children);
                IncomeAssetCalculationParams incomeAssetCalculationParams = IncomeAssetParamsBuilder.BuildIncomeAssetParams(
                    currentTaxYear,
                    parameter.AdultSecond,
                    childrenSecond,
                    decimal.Zero,
                    decimal.Zero,
                    decimal.Zero,
                    decimal.Zero
                    );
                IncomeAssetCalculationResult incomeAssetResult = incomeAssetCalculations.Calculate(incomeAssetCalculationParams);
                result.BeforeMaintenancePaymentsTaxResultsSecond = BeforeMaintenancePaymentsAdultTaxResultsExtension.CreateAdultTaxesResult(
                    parameter.AdultSecond, incomeAssetResult, currentTaxYear);
            }
            return result;
        }
    }
}

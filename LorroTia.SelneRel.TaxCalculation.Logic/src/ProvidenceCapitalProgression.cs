/*
 * Computes a providence capital tax progression through two template-method overrides. CreateState
 * derives the number of persons from the parameter's partnership and wraps it in an
 * OverlappingCalculationParams object, which CalculateStep receives along with each taxable value.
 * CalculateStep hands the full parameter set to the TaxWrapper singleton, then overwrites the
 * taxable value and fills in the tax total, the average rate and the marginal rate on the returned
 * result using the base class helpers.
 */
using System;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Entry point for providence capital progression calculation.
/// </summary>
internal class ProvidenceCapitalProgression : ProgressionCalculatorBase<ProvidenceCapitalProgression.OverlappingCalculationParams>
{
    /// <summary>
    /// Implements template method declaration <see cref="CreateState(ProgressionParameter)"/>.
    /// </summary>
    protected override OverlappingCalculationParams CreateState(ProgressionParameter parameter)
    {
        if (parameter == null) throw new ArgumentNullException("parameter");
        
        // The person count is computed once here, so every step of the progression uses the same
        // value.
        var numberPersons = FamilyCalculator.GetNumberPersonsProgression(parameter.Partnership);

        return new OverlappingCalculationParams(numberPersons);
    }

   
    /// <summary>
    /// Implements template method declaration <see cref="CalculateStep(ProgressionParameter, OverlappingCalculationParams, decimal)"/>.
    /// </summary>
    protected override ProgressionStepResult CalculateStep(ProgressionParameter parameter, OverlappingCalculationParams overlappingCalculationParams, decimal taxableValue)
    {
        if (parameter == null) throw new ArgumentNullException("parameter");
        if (overlappingCalculationParams == null) throw new ArgumentNullException("overlappingCalculationParams");

        // Both the leading and second person's denomination, parish, age and gender are passed,
        // together with the shared person count and this step's taxable value.
        var progressionStepResult = TaxWrapper.Instance.CalculateProvidenceCapitalProgression(
            parameter.TaxType,
            parameter.TaxYear,
            parameter.Canton,
            parameter.Municipality,
            parameter.Tariff,
            parameter.TariffFederation,
            parameter.DenominationLeading,
            parameter.DenominationSecond,
            parameter.ChildrenCount,
            parameter.ParishLeading,
            parameter.ParishSecond,
            taxableValue,
            overlappingCalculationParams.NumberOfPersons,
            parameter.AgeLeading,
            parameter.AgeSecond,
            parameter.GenderLeading,
            parameter.GenderSecond
            );

        // Setting TaxableValue here makes the result report the step's own input, whatever the
        // wrapper filled in.
        progressionStepResult.TaxableValue = taxableValue;
        // Which taxes are summed depends on the parameter, so the total can differ from the plain
        // sum of all tax amounts.
        progressionStepResult.TaxTotal = SumIncludedTaxes(parameter, progressionStepResult);
    
        // TaxableValue and TaxTotal are already set at this point, so CalculateAverageTaxRate sees
        // this step's values on the result it receives.
        progressionStepResult.TotalTaxRate = CalculateAverageTaxRate(progressionStepResult);
        progressionStepResult.MarginalTaxRate = SumIncludedMarginalRates(parameter, progressionStepResult);        

        return progressionStepResult;
    }

    /// <summary>
    /// Parameters shared by all steps of a progression calculation.
    /// </summary>
    internal class OverlappingCalculationParams
    {
        public OverlappingCalculationParams(int numberOfPersons)
        {
            NumberOfPersons = numberOfPersons;
        }

        /// <summary>
        /// The private setter fixes the count once the object is constructed.
        /// </summary>
        public int NumberOfPersons { get; private set; }
    }
}

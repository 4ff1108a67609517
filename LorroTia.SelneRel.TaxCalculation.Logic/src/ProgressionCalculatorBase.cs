using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Progression class.
/// </summary>
/// <typeparam name="T">The same Parameter type to use for all steps.</typeparam>
internal abstract class ProgressionCalculatorBase<T>
{
    /// <summary>
    /// The number of steps in the plot result.
    /// </summary>
    private const int MaxTableSteps = 100;

    /// <summary>
    /// The Limit of Steps for each Result.
    /// </summary>
    private const int ExecutionLimit = 200;

    /// <summary>
    /// run a progression calculation.
    /// </summary>
    /// <param name="parameter">The progression parameters.</param>
    /// <returns>A Progression Result.</returns>
    public ProgressionResult Calculate(ProgressionParameter parameter)
    {
        var result = this.InitializeResult(parameter);

        // With zero steps the result keeps its empty plot and table collections and no calculation
        // runs.
        if (parameter.NumSteps > 0)
        {
            // A negative minimum does not throw; the caller gets back the empty initialized
            // result.
            if (parameter.MinTaxableValue < 0)
            {
                return result;
            }

            // Equal bounds give a zero-width range, so the empty result is returned rather than a
            // series of identical points.
            if (parameter.MaxTaxableValue <= parameter.MinTaxableValue)
            {
                return result;
            }

            // One state instance is shared by both passes, so anything CalculateStep keeps in it
            // carries over from the plot run into the table run.
            var state = this.CreateState(parameter);
            // The plot pass runs before the table pass; any change it makes to the parameter or
            // the state is seen by the table pass.
            result.ProgressionPlotData = this.CalculateStepValues(parameter, state, true);
            result.ProgressionTableData = this.CalculateStepValues(parameter, state, false);
        }

        return result;
    }

    /// <summary>
    /// Calculates the step value.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="extendedParameter">The extended parameter.</param>
    /// <param name="taxableValue">The taxable value of the step.</param>
    /// <returns>The ProgressionStepResult.</returns>
    protected abstract ProgressionStepResult CalculateStep(ProgressionParameter parameter, T extendedParameter, decimal taxableValue);

    /// <summary>
    /// Initializes the extended parameter object, can be used in deriving classes, if this objects has no parameterless constructor.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>The ReInitialized Parameter.</returns>
    protected virtual T CreateState(ProgressionParameter parameter)
    {
        // The default is null for reference types, so subclasses that need state should override
        // this method.
        return default(T);
    }

    /// <summary>
    /// Calculates the totalTax rates.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="progressionStepResult">The progression step result.</param>
    /// <returns>The totalTax rates.</returns>
    protected static decimal SumIncludedTaxes(ProgressionParameter parameter, ProgressionStepResult progressionStepResult)
    {
        var value = 0m;

        // Each tax is added only when its flag is set in IncludedTaxesType, so several flags can
        // combine; with no flags set the sum is zero.
        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Federal))
        {
            value += progressionStepResult.TaxFederation;
        }

        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Canton))
        {
            value += progressionStepResult.TaxCanton;
        }

        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Municipality))
        {
            value += progressionStepResult.TaxMunicipality;
        }

        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Parish))
        {
            value += progressionStepResult.TaxParish;
        }

        return value;
    }

    /// <summary>
    /// Gets the average tax rates total from step result.
    /// </summary>
    /// <param name="progressionStepResult">The step result.</param>
    /// <returns>The rate.</returns>
    protected static decimal CalculateAverageTaxRate(ProgressionStepResult progressionStepResult)
    {
        // A zero total or a non-positive taxable value gives a rate of zero, which also avoids
        // dividing by zero. As a fraction, 5000 tax on 50000 is 0.1.
        if (progressionStepResult.TaxTotal == decimal.Zero || progressionStepResult.TaxableValue <= decimal.Zero)
        {
            return decimal.Zero;
        }

        return progressionStepResult.TaxTotal / progressionStepResult.TaxableValue;
    }

    /// <summary>
    /// calculates the marginal rate total.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="progressionStepResult">The progression step result.</param>
    /// <returns>The marginal rate total.</returns>
    protected static decimal SumIncludedMarginalRates(ProgressionParameter parameter, ProgressionStepResult progressionStepResult)
    {
        var value = 0m;

        // The flags used here are the same as in SumIncludedTaxes, so the summed marginal rates
        // match the summed tax amounts.
        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Federal))
        {
            value += progressionStepResult.FederalMarginalRate;
        }

        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Canton))
        {
            value += progressionStepResult.CantonMarginalRate;
        }

        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Municipality))
        {
            value += progressionStepResult.MunicipalityMarginalRate;
        }

        if (parameter.IncludedTaxesType.HasFlag(IncludedTaxesType.Parish))
        {
            value += progressionStepResult.ParishMarginalRate;
        }

        return value;
    }

    /// <summary>
    /// Calculates a progression.
    /// </summary>
    private Collection<ProgressionStepResult> CalculateStepValues(ProgressionParameter parameter, T extendedParameter, bool isGraphResult)
    {
        // The plot always uses 100 intervals whatever NumSteps says; only the table follows the
        // caller's step count.
        var numSteps = isGraphResult ? MaxTableSteps : parameter.NumSteps;
        var steps = this.CalculateValueStep(parameter.MinTaxableValue, parameter.MaxTaxableValue, numSteps);
        // This writes to the caller's parameter object, so CalculateStep and later users see the
        // updated flag; it is recomputed on each call with the same year and canton.
        parameter.IsAgeAndGenderRelevant = ProvidenceCapitalCalculator.HasProvidenceWithPensionRate(parameter.TaxYear, parameter.Canton);
        var result = new Collection<ProgressionStepResult>();

        // The bound is inclusive, so numSteps intervals yield numSteps + 1 points, the last one at
        // MaxTaxableValue. For example, 0 to 100000 with 4 steps gives 0, 25000, 50000, 75000 and
        // 100000.
        for (var i = 0; i <= numSteps; i++)
        {
            var taxableValue = (i * steps) + parameter.MinTaxableValue;
            var progressionResult = this.CalculateStep(parameter, extendedParameter, taxableValue);
            result.Add(progressionResult);
        }

        return result;
    }

    /// <summary>
    /// calculates the steps of the progression.
    /// </summary>
    /// <param name="minTaxableValue">minimum step value.</param>
    /// <param name="maxTaxableValue">maximum step value.</param>
    /// <param name="numSteps">number of steps.</param>
    /// <returns>The width of one step.</returns>
    private decimal CalculateValueStep(decimal minTaxableValue, decimal maxTaxableValue, int numSteps)
    {
        // numSteps is never zero here, because Calculate only gets this far when NumSteps is
        // positive and the plot passes 100. For example, (50000 - 10000) / 4 = 10000 per step.
        var step = (maxTaxableValue - minTaxableValue) / numSteps;
        return step;
    }

    /// <summary>
    /// initializes the result object for each parameter.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>The Result.</returns>
    private ProgressionResult InitializeResult(ProgressionParameter parameter)
    {
        if (parameter == null)
        {
            throw new ArgumentNullException(nameof(parameter));
        }

        if (parameter.NumSteps < 0)
        {
            throw new ProgressionException(Resources.ExceptionTextProgressionStepsTooLow);
        }

        // This check limits only the table. The plot always has 101 points whatever NumSteps says.
        if (parameter.NumSteps > ExecutionLimit)
        {
            throw new ProgressionException(Resources.ExceptionTextProgressionStepsLimit);
        }

        // Inverted bounds throw an exception here, while equal bounds pass and are turned into an
        // empty result in Calculate.
        if (parameter.MinTaxableValue > parameter.MaxTaxableValue)
        {
            throw new ProgressionException(Resources.ExceptionTextProgressionMinValueHigherMax);
        }

        return new ProgressionResult
        {
            TaxType = parameter.TaxType,
            MinTaxableValue = parameter.MinTaxableValue,
            MaxTaxableValue = parameter.MaxTaxableValue,
            ProgressionPlotData = new System.Collections.ObjectModel.Collection<ProgressionStepResult>(),
            ProgressionTableData = new System.Collections.ObjectModel.Collection<ProgressionStepResult>(),
            IncludedTaxesType = parameter.IncludedTaxesType
        };
    }
}

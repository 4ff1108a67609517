using System;
using System.Globalization;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Helper class to calculate a IA progression.
/// </summary>
/// <seealso cref="ProgressionCalculatorBase{T}" />
internal class ProgressionCalculator : ProgressionCalculatorBase<ProgressionCalculator.OverlappingCalculationParams>
{
	/// <summary>
	/// Gets the overlapping calculation parameters. This parameters
	/// are the except the current taxable base constant for all
	/// calculations within a progression.
	/// </summary>
	/// <param name="parameter">The progression parameter.</param>
	/// <returns>The overlapping calculation parameters.</returns>
	protected override OverlappingCalculationParams CreateState(ProgressionParameter parameter)
	{
		if (parameter == null)
		{
			throw new ArgumentNullException(nameof(parameter));
		}

		// The number of persons depends only on the partnership, so it is computed once per
		// progression and not again for each step.
		var numberPersons = FamilyCalculator.GetNumberPersonsProgression(parameter.Partnership);

		var overlappingCalculationParameters = new OverlappingCalculationParams(numberPersons);

		return overlappingCalculationParameters;
	}

	/// <summary>
	/// Gets the progression step result.
	/// </summary>
	/// <param name="parameter">The progression parameter.</param>
	/// <param name="overlappingCalculationParams">The overlapping calculation parameters.</param>
	/// <param name="taxableValue">The taxable value for the current step.</param>
	/// <returns>Progression step result.</returns>
	protected override ProgressionStepResult CalculateStep(
		ProgressionParameter parameter,
		OverlappingCalculationParams overlappingCalculationParams,
		decimal taxableValue)
	{
		if (parameter == null)
		{
			throw new ArgumentNullException(nameof(parameter));
		}

		if (overlappingCalculationParams == null)
		{
			throw new ArgumentNullException(nameof(overlappingCalculationParams));
		}

		// Step result type depends on income or assets per step.
		ProgressionStepResult progressionStepResult;

		// Only income and assets are supported; any other tax type throws before a step result
		// exists.
		switch (parameter.TaxType)
		{
			case ProgressionTaxType.Income:
				progressionStepResult = TaxWrapper.Instance.CalculateIncomeProgression(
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
					overlappingCalculationParams.NumberOfPersons);

				break;

			case ProgressionTaxType.Asset:
				progressionStepResult = TaxWrapper.Instance.CalculateAssetsProgression(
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
					overlappingCalculationParams.NumberOfPersons);

				break;

			default:
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextTaxTypeNotValidForProgression, parameter.TaxType));
		}

		// The taxable value is set on the result before the totals are derived.
		progressionStepResult.TaxableValue = taxableValue;

		// The total must be set before the average rate, which is presumably computed from it; the
		// marginal rate is summed over the same included taxes.
		progressionStepResult.TaxTotal = SumIncludedTaxes(parameter, progressionStepResult);

		progressionStepResult.TotalTaxRate = CalculateAverageTaxRate(progressionStepResult);

		progressionStepResult.MarginalTaxRate = SumIncludedMarginalRates(parameter, progressionStepResult);

		return progressionStepResult;
	}

	/// <summary>
	/// Container for calculation parameters which are constant over progression steps
	/// and the maximum taxable base except the current taxable base.
	/// </summary>
	internal class OverlappingCalculationParams
	{
#pragma warning disable S1450

		/// <summary>
		/// Backing field for property <see cref="NumberOfPersons" />.
		/// </summary>
		private int numberOfPersons;

#pragma warning restore S1450

		/// <summary>
		/// Initializes a new instance of the <see cref="OverlappingCalculationParams" /> class.
		/// </summary>
		/// <param name="numberOfPersons">The number persons.</param>
		public OverlappingCalculationParams(int numberOfPersons)
		{
			// Set once here; the setter is private, so the value stays fixed for every step of the
			// progression.
			this.NumberOfPersons = numberOfPersons;
		}

		/// <summary>
		/// Gets the number persons.
		/// </summary>
		/// <value>
		/// The number persons.
		/// </value>
		public int NumberOfPersons
		{
			get
			{
				return this.numberOfPersons;
			}

			private set
			{
				this.numberOfPersons = value;
			}
		}
	}
}

using System.Globalization;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

using Properties = LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Class to get all data for progression plotting for income log progression.
/// </summary>
/// <seealso cref="ProgressionPlotBuilder"/>
internal class ProgressionLabels : ProgressionPlotBuilder
{
	/// <summary>
	/// Gets title of income progression plot for IA.
	/// </summary>
	/// <param name="progressionResult">The progression result.</param>
	/// <param name="cultureInfo">The culture info.</param>
	/// <returns>
	/// Text of diagram title.
	/// </returns>
	protected override string GetReportTitle(ProgressionResult progressionResult, CultureInfo cultureInfo)
	{
		// Every tax type other than income gets the assets title, so no check for invalid types is
		// made here.
		if (progressionResult.TaxType == ProgressionTaxType.Income)
		{
			// The resource is looked up by property name with the given culture rather than the
			// current UI culture, so the label follows the requested report language.
			return Properties.Resources.ResourceManager.GetString(PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.ProgressionPlotIATitleIncome), cultureInfo);
		}

		return Properties.Resources.ResourceManager.GetString(PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.ProgressionPlotIATitleAssets), cultureInfo);
	}

	/// <summary>
	/// Gets x axis text for IA progression.
	/// </summary>
	/// <param name="progressionResult">The progression result.</param>
	/// <param name="cultureInfo">The culture info.</param>
	/// <returns>
	/// X axis text of the progression for IA.
	/// </returns>
	protected override string GetCategoryAxisTitle(ProgressionResult progressionResult, CultureInfo cultureInfo)
	{
		// As with the title, every tax type other than income falls back to the assets axis text.
		if (progressionResult.TaxType == ProgressionTaxType.Income)
		{
			return Properties.Resources.ResourceManager.GetString(PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.ProgressionPlotIAXAxisTitleIncome), cultureInfo);
		}

		return Properties.Resources.ResourceManager.GetString(PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.ProgressionPlotIAXAxisTitleAssets), cultureInfo);
	}
}

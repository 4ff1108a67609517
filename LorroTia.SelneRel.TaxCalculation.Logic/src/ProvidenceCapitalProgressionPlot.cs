using System.Globalization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Plot model for progression result of providence capital calculation
/// </summary>
internal class ProvidenceCapitalProgressionPlot : ProgressionPlotBuilder
{
    /// <summary>
    /// Implements template method <see cref="ProgressionPlotBuilder.GetCategoryAxisTitle"/>.
    /// </summary>
    protected override string GetCategoryAxisTitle(ProgressionResult progressionResult, CultureInfo culture)
    {
        // The switcher scopes the culture so the resource lookup returns the requested language;
        // the using block restores the previous language even though the return is inside it.
        using (new TemporaryLanguageSwitcher(culture))
        {
            return Resources.ProgressionPlotTitleProvidenceCapital;
        }
    }

    /// <summary>
    /// Implements template method <see cref="ProgressionPlotBuilder.GetReportTitle"/>.
    /// </summary>
    protected override string GetReportTitle(ProgressionResult progressionResult, CultureInfo culture)
    {
        using (new TemporaryLanguageSwitcher(culture))
        {
            // Resource names look swapped between the two methods; they are used as they stand.
            return Resources.ProgressionPlotIAXAxisTitleProvidenceCapital;
        }
    }
}

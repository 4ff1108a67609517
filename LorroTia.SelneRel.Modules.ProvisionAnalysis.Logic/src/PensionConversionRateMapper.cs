using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;

/// <summary>
/// Static class with operations for <see cref="CustomPensionConversionRates"/>.
/// </summary>
internal static class PensionConversionRateMapper
{
    /// <summary>
    /// Converts an instance of <see cref="CustomPensionConversionRates"/> from Provision analysis BO to Providence BO
    /// </summary>
    /// <param name="customPensionConversionRates">An instance of <see cref="CustomPensionConversionRates"/> according to Provision analysis BO.</param>
    /// <returns>Converted object, always a new instance.</returns>
    public static LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.CustomPensionConversionRates MapCustomPensionConversionRates(CustomPensionConversionRates customPensionConversionRates)
    {
        // A null input returns null and does not throw. Callers must be ready for a null result.
        if (customPensionConversionRates == null)
        {
            return null;
        }

        // A new output object is built on every call, so changes to the result never reach the
        // source settings.
        var pensionConversionRatesOutput = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.CustomPensionConversionRates();

        foreach (var pensionConversionTable in customPensionConversionRates.PensionConversionTables)
        {
            var pensionConversionTableOutput = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.PensionConversionTable();

            foreach (var pensionConversionItem in pensionConversionTable.PensionConversionItems)
            {
                // Each row is copied field by field into a new item. The rows keep their source
                // order, and duplicate ages are passed on unchanged.
                pensionConversionTableOutput.PensionConversionItems.Add(new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.PensionConversionItem { Age = pensionConversionItem.Age, RateMale = pensionConversionItem.RateMale, RateFemale = pensionConversionItem.RateFemale });
            }

            pensionConversionRatesOutput.PensionConversionTables.Add(pensionConversionTableOutput);
        }

        return pensionConversionRatesOutput;
    }
}

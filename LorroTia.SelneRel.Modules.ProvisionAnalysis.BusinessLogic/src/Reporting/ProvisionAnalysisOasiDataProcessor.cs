/*
 * Report data processor that fills a report's "Variant" selection list and builds the report data
 * for one provision variant. The reporting logic calls PrepareReportParameter first; it stores the
 * definition in a static field and adds each variant's description and id as a choice.
 * BuildDataContainer then keeps the parameters and takes the first variant of the list. It
 * calculates that variant's result and renders it with the OASI protocol document creator into XML
 * plus graphic data. These are returned in a ReportDataContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;

internal class
    ProvisionAnalysisOasiDataProcessor :
    IReportDataProcessor<
        IList<
            ProvisionVariantAndPensionConversionRates>>,
    IReportDataProcessorDescriptor
{
    /// <summary>
    /// Report parameter key matched case-insensitively, so "variant" or "VARIANT" also select it.
    /// </summary>
    private const string PARAM_VARIANT_SELECTOR =
        "Variant";

    private static readonly ILogger Logger =
        LogManager.GetLogger(
            typeof(
                ProvisionAnalysisDataProcessor));
    /// <summary>
    /// Static, because the reporting logic makes a new processor for each call.
    /// PrepareReportParameter must run before BuildDataContainer, because building the container
    /// reads it. PrepareReportParameter also marks the definition it is given, so a later
    /// prepare of another report cannot leave this one unmarked.
    /// </summary>
    private static ReportDefinition? definition;
    public string DataProcessorName =>
        Resources.
            ProvisionAnalysisOasiDataProcessorName;

    /// <summary>
    /// A fixed id, the same for every instance of this processor.
    /// </summary>
    public Guid DataProcessorId { get; } =
        new("{8B17FD9C-5376-4DA1-A0F5-AA9CE8A3E5AC}");

    /// <summary>
    /// Returns a new list on each call that holds only the variant selector key; it is virtual, so
    /// a subclass can change the set.
    /// </summary>
    public virtual IList<string>
        GetValidModulePreparedParameterKeys()
    {
        return new List<string>
        {
            PARAM_VARIANT_SELECTOR
        };
    }

    public void PrepareReportParameter(
        ReportDefinition? reportDefinition,
        IList<ProvisionVariantAndPensionConversionRates>
            provisionVariantAndPensionConversionRates)
    {
        // The definition is stored and marked before the list is checked, so a null list still
        // leaves both changes in place when the exception is thrown.
        definition = reportDefinition ??
                     throw new ArgumentNullException(
                         nameof(reportDefinition));
        reportDefinition.OmitFirstTransformation = true;

        if (provisionVariantAndPensionConversionRates == null)
        {
            throw new ArgumentNullException(
                nameof(
                    provisionVariantAndPensionConversionRates));
        }

        // SingleOrDefault throws if more than one parameter matches the key, and gives null if
        // none does, in which case nothing is added.
        var variantSelectionParameter =
            reportDefinition.ReportParameter.SingleOrDefault(
                p =>
                    string.Equals(
                        p.ParameterKey,
                        PARAM_VARIANT_SELECTOR,
                        StringComparison.OrdinalIgnoreCase));

        if (variantSelectionParameter != null)
        {
            // Each variant adds one entry, with the description as display text and the id as
            // value. Entries are appended without clearing, so calling this twice on the same
            // definition lists each variant twice. AvailableListObjects must be a List of
            // KeyValuePair<string, object>, or the cast throws.
            provisionVariantAndPensionConversionRates
                .ForEach(p =>
                    ((List<KeyValuePair<string, object>>)
                        variantSelectionParameter
                            .AvailableListObjects).Add(
                            new KeyValuePair<string, object>(
                                p.Variant.Description,
                                p.Variant.Id)));
        }
    }

    /// <summary>
    ///     Builds the data container for the first entry of
    ///     provisionVariantAndPensionConversionRates.
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="provisionVariantAndPensionConversionRates"></param>
    /// <returns></returns>
    public ReportDataContainer BuildDataContainer(
        ReportParameterContainer parameter,
        IList<ProvisionVariantAndPensionConversionRates>
            provisionVariantAndPensionConversionRates)
    {
        if (provisionVariantAndPensionConversionRates ==
            null)
        {
            throw new ArgumentNullException(
                nameof(
                    provisionVariantAndPensionConversionRates));
        }

        // Stored before the container is built, because BuildVariantContainer passes
        // ReportParameter to the document creator.
        ReportParameter = parameter ??
                          throw new ArgumentNullException(
                              nameof(parameter));

        // Only the first entry is used. For an empty list this is null, and GetVariantResult then
        // throws ArgumentNullException.
        var provisionVariantAndPensionConversionRate =
            provisionVariantAndPensionConversionRates
                .FirstOrDefault();

        var dataContainer =
            BuildVariantContainer(
                provisionVariantAndPensionConversionRate);
        // Set only after the document was built. The graphics are already copied into the
        // container from the creator.
        parameter.GeneralParameters.PrepareGraphicFromData =
            false;

        return dataContainer;
    }

    /// <summary>
    ///     Used Report Parameter
    /// </summary>
    public ReportParameterContainer
        ReportParameter
    { get; private set; }

    /// <summary>
    ///     Calculates the results for a given variant.
    /// </summary>
    /// <param name="provisionVariantAndPensionConversionRates">The variant and its pension conversion rates.</param>
    /// <returns>
    ///     The results.
    /// </returns>
    protected
        ProvisionVariantResult?
        GetVariantResult(
            ProvisionVariantAndPensionConversionRates
                provisionVariantAndPensionConversionRates)
    {
        if (provisionVariantAndPensionConversionRates ==
            null)
        {
            throw new ArgumentNullException(
                nameof(
                    provisionVariantAndPensionConversionRates));
        }

        // Both placeholders are filled with the variant id.
        Logger.DebugFormat(
            "calculate result for variant {0} with id {1}",
            provisionVariantAndPensionConversionRates.Variant
                .Id,
            provisionVariantAndPensionConversionRates.Variant
                .Id);
        // The static calculator does all the work; its result may be null and is passed on
        // unchanged.
        var provisionVariantResult =
            ProvisionAnalysisCalculator.Calculate(
                provisionVariantAndPensionConversionRates);

        return provisionVariantResult;
    }

    private ReportDataContainer
        BuildVariantContainer(
            ProvisionVariantAndPensionConversionRates
                provisionVariantAndPensionConversionRates)
    {
        var provisionVariant =
            GetVariantResult(
                provisionVariantAndPensionConversionRates);
        // Uses the definition stored by the last PrepareReportParameter call, which is null if no
        // prepare has run yet.
        var creator =
            new ProvisionAnalysisOasiProtocolDocumentCreator(
                provisionVariantAndPensionConversionRates
                    .Variant,
                provisionVariant, definition,
                ReportParameter);
        // The XML and the graphic list are read from the same creator. The graphics are then
        // appended to the container's existing GraphicData list.
        var reportData = creator.CreateXmlString();
        var graphicData = creator.GetGraphcisData();
        var reportDataContainer =
            new ReportDataContainer
            {
                ReportData =
                    reportData
            };
        reportDataContainer.GraphicData.AddRange(
            graphicData);

        return reportDataContainer;
    }
}

/*
 * Builds comparison report data from a list of business objects: one main variant and any number
 * of further variants are resolved from module-step parameters, each is cloned and turned into a
 * result through the subclass hooks, and each result is compared with the main result. The
 * variants and results then go, with optional bar-graph blocks, to the processor data source.
 * PrepareReportParameter fills the main and variant parameter pick lists from the subclass's
 * object list and grows or trims the definition's parameter list to one entry per object.
 * BuildDataContainer reads the chosen values back and calls BuildReportDataContainer, which puts
 * the main variant at index 0 of two parallel collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.Reporting;

/// <summary>
/// Contains methods for processing data for the comparison graphic reports
/// </summary>
internal abstract class ReportVariantProcessor<T0, T1, T2> :
    IReportDataProcessor<IList<T0>>,
    IReportDataProcessorDescriptor
    where T0 : IBusinessObject
    where T1 : IBusinessResultObject
    where T2 : BasicGraphicBlockData
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportVariantProcessor<T0, T1, T2>));

    /// <summary>
    /// These keys are shared by the definitions filled in PrepareReportParameter and the custom
    /// values read in BuildDataContainer, and both sides match them by exact string.
    /// </summary>
    private const string ParameterVariant = "Variant";
    private const string ParameterMainVariant = "Main Variant";

    /// <summary>
    /// Builds the report data from the parallel variant and result collections and registers the
    /// graphic data.
    /// </summary>
    private readonly ProcessorDataSource<WrappedBusinessObject<T0>,
        VariantResultWrapper<T1>> _definition;

    /// <summary>
    /// Static, so one value is shared by every instance of the same closed generic type, and each
    /// PrepareReportParameter call overwrites it.
    /// </summary>
    private static ReportDefinition reportDefinition;

    public abstract Guid DataProcessorId { get; }

    public abstract string DataProcessorName { get; }

    /// <summary>
    /// Set by BuildDataContainer right after its null checks, so it holds the last parameters
    /// passed even when no data was produced.
    /// </summary>
    private ReportParameterContainer reportParameter;

    protected ReportVariantProcessor(ProcessorDataSource<WrappedBusinessObject<T0>, VariantResultWrapper<T1>> definition)
    {
        this._definition = definition;
    }

    /// <summary>
    /// Returning false makes BuildDataContainer skip that value, or give up entirely when it is the
    /// main variant.
    /// </summary>
    protected abstract bool TryGetVariant(IList<T0> data, CustomReportParameterValue parameterValue, out T0 variant);

    /// <summary>
    /// Called on each clone after its result has been computed.
    /// </summary>
    protected abstract void ResetVariant(T0 variant);

    protected abstract T1 CreateResultData(T0 variant);

    /// <summary>
    /// Only called when ShowGraphics is set.
    /// </summary>
    protected abstract BasicGraphicBlockData CreateGraphicBlock(T0 variant, T1 result);

    /// <summary>
    /// Always receives the main variant's result as the base, and its return is stored as
    /// VariantDifference on every non-main result.
    /// </summary>
    protected abstract decimal CalculateDifference(T1 baseResult, T1 result);

    /// <summary>
    /// The entries become the pick list of the variant parameters: entry 0 is the default main
    /// variant and entry 1 the default first compared variant.
    /// </summary>
    protected abstract IList<KeyValuePair<string, object>> GetObjectForReportParameter(IList<T0> data);

    /// <summary>
    /// Gets a list of supported parameter key
    /// </summary>
    /// <returns>list of supported parameter key</returns>
    public IList<string> GetValidModulePreparedParameterKeys()
    {
        // A new list is built on each call, so changes made by a caller do not carry over to later
        // calls.
        return new List<string>
        {
            ParameterVariant,
            ParameterMainVariant
        };
    }

    public static ReportDefinition CurrentReportDefinition { get => reportDefinition; private set => reportDefinition = value; }
    public ReportParameterContainer CurrentParameters { get => reportParameter; private set => reportParameter = value; }

    public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<T0> data)
    {
        if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));
        if (data == null)
            throw new ArgumentNullException(nameof(data));

        reportParameter = parameter;

        ReportDataContainer result = null;
        // Only module-step parameters count, and if several carry the main-variant key the first
        // one wins.
        CustomReportParameterValue customParameterMainVariant = parameter.CustomParameters.Where(p => p.ProcessingStep == ReportParameterProcessingStepType.Module).FirstOrDefault(p => p.ParameterKey == ParameterMainVariant);

        if (customParameterMainVariant != null)
        {
            T0 valBase;
            // An unresolved main variant leaves result null and only logs a warning.
            if (this.TryGetVariant(data, customParameterMainVariant, out valBase))
            {
                List<T0> ixsaNiants = new List<T0>();
                foreach (var customParameterVariant in parameter.CustomParameters.Where(p => p.ProcessingStep == ReportParameterProcessingStepType.Module).Where(p => p.ParameterKey == ParameterVariant))
                {
                    T0 ixsaNiant;
                    if (this.TryGetVariant(data, customParameterVariant, out ixsaNiant))
                    {
                        // A variant already in the list, or one with the main variant's Id, is
                        // logged and dropped, so each object is computed at most once; Contains
                        // uses the type's equality, while the main check compares Id.
                        if (ixsaNiants.Contains(ixsaNiant) || ixsaNiant.Id == valBase.Id)
                            Logger.WarnFormat("Variant {0} selected at least twice!", ixsaNiant);
                        else
                            ixsaNiants.Add(ixsaNiant);
                    }
                }

                // The +1 counts the main variant.
                Logger.DebugFormat("Process data for {0} variants", ixsaNiants.Count + 1);

                result = this.BuildReportDataContainer(valBase, ixsaNiants, parameter.GeneralParameters);
            }
            else
                Logger.WarnFormat("Variant {0} was not found", customParameterMainVariant.ParameterValue);
        }
        else
            Logger.Warn("Cannot process data, the main variant parameter was not supplied");

        // Null when the main variant parameter is missing or cannot be resolved.
        return result;
    }

    public void PrepareReportParameter(ReportDefinition reportDefinition, IList<T0> data)
    {
        if (reportDefinition == null)
            throw new ArgumentNullException(nameof(reportDefinition));
        if (data == null)
            throw new ArgumentNullException(nameof(data));

        ReportVariantProcessor<T0, T1, T2>.CurrentReportDefinition = reportDefinition;
        // Filtered by PreparingType, whereas the index-based branch below reads the unfiltered
        // ReportParameter list.
        List<CustomReportParameterDefinition> paramsDefinition = reportDefinition.ReportParameter.Where(p => p.PreparingType == ReportParameterPreparingType.Module).ToList();

        IList<KeyValuePair<string, object>> variantList = this.GetObjectForReportParameter(data);

        CustomReportParameterDefinition mainVariant = paramsDefinition.Where(p => p.ParameterKey == ParameterMainVariant).FirstOrDefault();
        if (mainVariant == null)
        {
            Logger.Warn("No main variant parameter defined in the report definition " +
                        reportDefinition.ReportName.GetText());
            return;
        }

        // GetObjectForReportParameter must return at least one entry, because index 0 is read
        // without a check.
        mainVariant.CurrentValue = variantList[0].Value;

        // The casts in this method need AvailableListObjects to be a List of pairs.
        mainVariant.AvailableListObjects.Clear();

        ((List<KeyValuePair<string, object>>)mainVariant.AvailableListObjects).AddRange(variantList);

        for (int i = 1; i < variantList.Count; i++)
        {
            // This is always the first definition with the variant key; if there is none, the
            // method returns before the trim below.
            CustomReportParameterDefinition variant = paramsDefinition.Where(p => p.ParameterKey == ParameterVariant)
                .FirstOrDefault();
            if (variant == null)
            {
                Logger.Warn("no additional parameter with report definition");
                return;
            }

            // Example with three objects and a parameter list holding the main and one variant: i
            // = 1 fills that variant with default variantList[1], i = 2 is not below the count of
            // 2 so a copy is appended, and the trim then finds 3 entries and removes none.
            if (i == 1)
            {
                variant.CurrentValue = variantList[1].Value;

                // The pick list gets an entry with an empty name and the value long.MaxValue ahead
                // of the objects; TryGetInt returns false for it because it is a long.
                variant.AvailableListObjects.Clear();

                // add Minimum item
                ((List<KeyValuePair<string, object>>)variant.AvailableListObjects).Insert(0, new KeyValuePair<string, object>(string.Empty, long.MaxValue));

                ((List<KeyValuePair<string, object>>)variant.AvailableListObjects).AddRange(variantList);
            }
            else if (i < reportDefinition.ReportParameter.Count)
            {
                // Indexes the whole parameter list, not the filtered one, and leaves CurrentValue
                // as it was.
                variant = reportDefinition.ReportParameter[i];

                variant.AvailableListObjects.Clear();

                // add Minimum item
                ((List<KeyValuePair<string, object>>)variant.AvailableListObjects).Insert(0, new KeyValuePair<string, object>(string.Empty, long.MaxValue));

                ((List<KeyValuePair<string, object>>)variant.AvailableListObjects).AddRange(variantList);
            }
            else
            {
                // The copy carries the first variant definition's pick list, which already holds
                // the minimum entry and the objects added when i was 1.
                variant = GetDefinitionCopy(variant);
                reportDefinition.ReportParameter.Add(variant);
            }
        }

        // Removes entries from the end, whatever their key, until there is one parameter per
        // object: with 5 parameters and 3 objects, indices 4 and 3 go. With a single object the
        // loop never ran and only the first parameter is kept.
        while( reportDefinition.ReportParameter.Count > variantList.Count) {
            reportDefinition.ReportParameter.RemoveAt(reportDefinition.ReportParameter.Count - 1);
        }
    }

    /// <summary>
    /// Default process data method for the comparison reports
    /// </summary>
    protected virtual ReportDataContainer BuildReportDataContainer(T0 mainVariant, IList<T0> variants, GeneralReportParameters generalParameters)
    {
        Logger.DebugFormat("Build data container for report");

        ReportDataContainer container;
        Collection<WrappedBusinessObject<T0>> lstDefinition;
        Collection<VariantResultWrapper<T1>> lstResultDefinition;
        List<BasicGraphicBlockData> graphBlocks = new List<BasicGraphicBlockData>();

        // The result and the reset use this clone, while the graphic block below is built from the
        // original mainVariant.
        T0 varBase = mainVariant.Clone();
        T1 resBasePart = this.CreateResultData(varBase);
        // The main result gets no VariantDifference because it is the base that every other result
        // is compared with.
        VariantResultWrapper<T1> defResBase = new VariantResultWrapper<T1> { Variant = resBasePart };
        lstDefinition = new Collection<WrappedBusinessObject<T0>>{
            new WrappedBusinessObject<T0>{Variant = varBase}
        };

        if (generalParameters.ShowGraphics)
        {
            BasicGraphicBlockData mainBlock = this.CreateGraphicBlock(mainVariant, resBasePart);
            graphBlocks.Add(mainBlock);
        }

        // The reset runs after the result and the block have been produced.
        this.ResetVariant(varBase);

        lstResultDefinition = new Collection<VariantResultWrapper<T1>>{defResBase};
        // Order is kept, so index n of lstDefinition matches index n of lstResultDefinition, with
        // the main variant at 0.
        foreach (T0 variant in variants.Select(variant => variant.Clone()))
        {
            T1 resPart = this.CreateResultData(variant);
            VariantResultWrapper<T1> defRes = new VariantResultWrapper<T1> { Variant = resPart, VariantDifference = this.CalculateDifference(defResBase.Variant, resPart) };
            lstDefinition.Add(new WrappedBusinessObject<T0>{Variant = variant});
            lstResultDefinition.Add(defRes);

            if (generalParameters.ShowGraphics)
            {
                BasicGraphicBlockData block = this.CreateGraphicBlock(variant, resPart);
                graphBlocks.Add(block);
            }
            this.ResetVariant(variant);
        }

        container = new ReportDataContainer
        {
            ReportData = this._definition.BuildDataContainer(lstDefinition, lstResultDefinition)
        };

        // When ShowGraphics is set the main block is always present, so the maximum taken in
        // CalculateNiceAxisBounds has at least one block.
        if (generalParameters.ShowGraphics)
            container.GraphicData.AddRange(CreateGraphics(graphBlocks, this._definition));

        return container;
    }

    /// <summary>
    /// Returns the integer value stored in the supplied parameter
    /// </summary>
    /// <param name="reportParameter">the report parameter</param>
    /// <param name="id">the id of the supplied parameter</param>
    protected bool TryGetInt(object reportParameter, out int id)
    {
        int? retValue = null;

        if (reportParameter != null)
        {
            // Only a boxed int succeeds; a long, a string or null gives false with id 0.
            if (reportParameter is int)
            {
                retValue = (int)reportParameter;
            }
        }

        id = retValue.GetValueOrDefault();

        return retValue.HasValue;
    }

    private static void CalculateNiceAxisBounds(BasicCompareGraphicData<BasicGraphicBlockData> graphData)
    {
        // The axis top is the rounded-up maximum total tax and the step is one fifth of it, so a
        // maximum of 347 gives a top of 400 and a step of 80.
        graphData.MaxValue = graphData.Blocks.Max(block => block.TotalTax);

        graphData.AxisTop = CalculateNiceAxisBounds(graphData.MaxValue);

        graphData.AxisStep = graphData.AxisTop / 5;
    }

    /// <summary>
    /// Gets the upper axis value for the bar graph from the supplied max value
    /// </summary>
    private static decimal CalculateNiceAxisBounds(decimal value)
    {
        // Values up to 10, negatives included, are returned unchanged, so 7.3 stays 7.3 with a
        // step of 1.46.
        if (value <= 10)
            return value;

        // Each level drops a digit and adds one before scaling back: 347 becomes 35, then 4,
        // giving 400. An exact 100 becomes 11, then 2, giving 200, because the +1 always rounds
        // past the value.
        return CalculateNiceAxisBounds(Math.Floor(value / 10) + 1M) * 10;
    }

    /// <summary>
    /// Clones a report definition, for representation in the UI
    /// </summary>
    /// <param name="customReportParameterDefinition">bitreport parameter definition that should be cloned</param>
    /// <returns>the supplied definition cloned</returns>
    private static CustomReportParameterDefinition GetDefinitionCopy(CustomReportParameterDefinition customReportParameterDefinition)
    {
        // ParameterType is forced to Custom and CurrentValue is not copied, and the pick list is a
        // new List holding the same entries.
        CustomReportParameterDefinition definitionTemplate = new CustomReportParameterDefinition
        {
            ParameterKey = customReportParameterDefinition.ParameterKey,
            ParameterType = ReportParameterType.Custom,
            Description = customReportParameterDefinition.Description,
            DisplayType = customReportParameterDefinition.DisplayType,
            PreparingType = customReportParameterDefinition.PreparingType,
            ProcessingStep = customReportParameterDefinition.ProcessingStep,
            Sequence = customReportParameterDefinition.Sequence,
            Title = customReportParameterDefinition.Title
        };

        ((List<KeyValuePair<string, object>>)definitionTemplate.AvailableListObjects).AddRange((List<KeyValuePair<string, object>>)customReportParameterDefinition.AvailableListObjects);

        return definitionTemplate;
    }

    /// <summary>
    /// Creates the comparison graphic from the supplied blocks
    /// </summary>
    /// <param name="graphData">the blocks of the graph</param>
    /// <param name="definition">the definition of the current data</param>
    /// <returns>the graphic data for the report</returns>
    private static IEnumerable<ReportGraphicData> CreateGraphics(IEnumerable<BasicGraphicBlockData> graphData, ProcessorDataSource<WrappedBusinessObject<T0>, VariantResultWrapper<T1>> definition)
    {
        BasicCompareGraphicData<BasicGraphicBlockData> graphCompare = new BasicCompareGraphicData<BasicGraphicBlockData>(graphData);

        CalculateNiceAxisBounds(graphCompare);

        // The single compare graphic is registered under the key "graphCompare".
        return definition.SetGraphicData(
            "graphCompare",
            new List<GraphicData>
            {
                graphCompare
            });
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

/// <summary>
/// Turns the variants of one module and their results into report data, graphic data and Excel
/// export data, every value under the module's export prefix.
/// </summary>
/// <typeparam name="TContainer">The wrapped variant.</typeparam>
/// <typeparam name="TResult">The wrapped variant result.</typeparam>
internal abstract class ProcessorDataSource<TContainer, TResult>
{
    private const string VariantName = "variant";

    private const string FirstSuffix = "_1";

    private readonly string prefix;

    protected ProcessorDataSource(string prefix)
    {
        this.prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
    }

    /// <summary>
    /// Prepares a container before its data is written.
    /// </summary>
    protected abstract void ClearInactiveSecondTaxPayer(TContainer container);

    /// <summary>
    /// Builds the report data XML of the variants; the n-th variant is paired with the n-th result.
    /// </summary>
    public string BuildDataContainer(IList<TContainer> containers, IList<TResult> results)
    {
        return ReportDataConverter.Instance.Convert(this.BuildEntry(containers, results));
    }

    /// <summary>
    /// Builds one report graphic per graphic data, the first under the given id, the further ones
    /// with the index appended.
    /// </summary>
    public IEnumerable<ReportGraphicData> SetGraphicData(string graphicId, List<GraphicData> graphicData)
    {
        if (graphicData == null)
            throw new ArgumentNullException(nameof(graphicData));

        var processor = new ExportableObjectProcessor(this.prefix);
        return graphicData.Select((data, index) => new ReportGraphicData
        {
            Id = index == 0 ? graphicId : graphicId + string.Format(CultureInfo.InvariantCulture, ExportableObjectProcessor.IndexSuffixFormat, index + 1),
            GraphicsData = ReportDataConverter.Instance.Convert(processor.ProcessHierarchicalObject(graphicId, data, string.Empty, true))
        }).ToList();
    }

    /// <summary>
    /// Builds the Excel export data of the variants.
    /// </summary>
    public ExportData GetExportData(IList<TContainer> containers, IList<TResult> results)
    {
        return ExportableObjectExcelProcessor.Instance.BuildExportData(this.BuildEntry(containers, results));
    }

    /// <summary>
    /// Gets the export keyword of the property the selector points to.
    /// </summary>
    /// <exception cref="ArgumentException">The selector does not point to an exported property.</exception>
    public string GetExportKeyword<T, TValue>(Expression<Func<T, TValue>> selector, Type exportType, Type resultType)
    {
        if (selector == null)
            throw new ArgumentNullException(nameof(selector));

        var body = selector.Body is UnaryExpression unary ? unary.Operand : selector.Body;
        var property = (body as MemberExpression)?.Member as PropertyInfo;
        ExportableValueAttribute attribute;
        if (property == null || !ExportablePropertyScanner.TryGetPropertyAttribute(property, out attribute))
            throw new ArgumentException("The selector does not point to an exported property.", nameof(selector));

        var keywords = new ExportableObjectProcessor(this.prefix).GetAvailableKeywords(VariantName, exportType, resultType, FirstSuffix);
        return ExportableObjectExcelProcessor.Instance.BuildKeyWord(property, keywords, attribute);
    }

    /// <summary>
    /// Gets every export keyword of the module.
    /// </summary>
    public ICollection<string> GetAvailableExportKeywords()
    {
        var keywords = new ExportableObjectProcessor(this.prefix).GetAvailableKeywords(VariantName, typeof(TContainer), typeof(TResult), FirstSuffix);
        return ExportableObjectExcelProcessor.Instance.BuildKeywordsList(keywords).ToList();
    }

    private HierarchicalExportEntry BuildEntry(IList<TContainer> containers, IList<TResult> results)
    {
        if (containers == null)
            throw new ArgumentNullException(nameof(containers));
        if (results == null)
            throw new ArgumentNullException(nameof(results));

        var processor = new ExportableObjectProcessor(this.prefix);
        var variants = new Collection<HierarchicalExportEntry>();
        for (int i = 0; i < containers.Count; i++)
        {
            this.ClearInactiveSecondTaxPayer(containers[i]);
            string suffix = string.Format(CultureInfo.InvariantCulture, ExportableObjectProcessor.IndexSuffixFormat, i + 1);
            variants.Add(processor.ProcessHierarchicalObject(VariantName, containers[i], results[i], suffix, i == 0));
        }

        return new HierarchicalExportEntry(this.prefix, variants, true);
    }
}

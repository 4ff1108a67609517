/*
 * Builds single-domicile tax reports for capital variants. CreateAvailableObjects offers a tree of
 * variant, taxpayer and domicile nodes to choose from. SelectDataItem finds the variant that owns
 * a chosen domicile id, and CreateItemKey calculates its result. CreateItemDataContainer then cuts
 * that variant and result down, in place, to one taxpayer and one domicile before wrapping them
 * for the repository. Graphic data is read from a clone of the variant, so it does not depend on
 * that trimming.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

internal class DomicileReportProcessor : DomicileReportDataProcessor<ProvidenceCapitalVariant, ProvidenceCapitalVariantResult>
{
  /// <summary>
  /// Fixed identifier returned by DataProcessorId, so this processor reports the same id on every
  /// instance.
  /// </summary>
  private readonly Guid guid = new Guid("{1EF2FCC0-AFA2-4293-B6EC-36190A4EF559}");
  private static readonly ILogger log = LogManager.GetLogger(typeof (DomicileReportProcessor));

  public override Guid DataProcessorId
  {
    get => this.guid;
  }

  public override string DataProcessorName => Resources.PrCSingleDomicileDataProcessorName;

  /// <summary>
  /// Looks through the leading taxpayers first and only then the second ones. SingleOrDefault
  /// throws if more than one variant matches in the same pass, so a domicile id must belong to at
  /// most one variant per role. Returns null, after a warning, when neither pass matches.
  /// </summary>
  protected override ProvidenceCapitalVariant SelectDataItem(IList<ProvidenceCapitalVariant> data, int selection)
  {
    DomicileReportProcessor.log.DebugFormat("Get the variant of the domicile with id {0}", selection);
    ProvidenceCapitalVariant providenceCapitalVariant = data.SingleOrDefault(v => v.TaxPayerLeading.Domiciles.Any(d => d.Id == selection));
    if (providenceCapitalVariant == null)
      providenceCapitalVariant = data.SingleOrDefault(v => v.TaxPayerSecond != null && v.TaxPayerSecond.Domiciles.Any(d => d.Id == selection));
    if (providenceCapitalVariant == null)
      DomicileReportProcessor.log.WarnFormat("Variant for domiclie {0} not found!", selection);
    return providenceCapitalVariant;
  }

  /// <summary>
  /// The item key is the full calculated result for the variant. A null variant, which
  /// SelectDataItem returns when nothing matched, is rejected here.
  /// </summary>
  protected override ProvidenceCapitalVariantResult CreateItemKey(ProvidenceCapitalVariant variant)
  {
    if (variant == null)
      throw new ArgumentNullException(nameof (variant));
    DomicileReportProcessor.log.DebugFormat("calulate result for variant {0} with id {1}", variant.Description, variant.Id);
    return ProvidenceCapitalCalculator.Calculate(variant);
  }

  protected override ReportDataContainer CreateItemDataContainer(ProvidenceCapitalVariant variant, ProvidenceCapitalVariantResult variantResult, int selection)
  {
    if (variant == null)
      throw new ArgumentNullException(nameof (variant));
    if (variantResult == null)
      throw new ArgumentNullException(nameof (variantResult));
    DomicileReportProcessor.log.DebugFormat("Building report data container for domicile {0}", selection);
    // If the leading taxpayer does not own the selected domicile, the second one is taken without
    // any further check.
    ProvidenceCapitalTaxPayer providenceCapitalTaxPayer = variant.TaxPayerLeading.Domiciles.Any(d => d.Id == selection) ? variant.TaxPayerLeading : variant.TaxPayerSecond;
    // The steps below change the caller's variant: the chosen taxpayer gets its display name, is
    // moved into the leading slot, and the second slot is cleared, so the report sees one
    // taxpayer.
    providenceCapitalTaxPayer.Description = this.GetTaxPayerDescription(variant.Family, providenceCapitalTaxPayer, variantResult.Partnership);
    variant.TaxPayerLeading = providenceCapitalTaxPayer;
    variant.TaxPayerSecond = null;
    // Taken before any clearing. Single throws if the result has no entry, or more than one, for
    // this taxpayer id.
    ProvidenceCapitalTaxPayerResult providenceCapitalTaxPayerResult = variantResult.TaxPayerResults.Single(r => r.TaxPayerId == providenceCapitalTaxPayer.Id);
    // Trims the result to the chosen taxpayer so that it matches the trimmed variant.
    if (variantResult.TaxPayerResults.Count > 1)
    {
      variantResult.TaxPayerResults.Clear();
      variantResult.TaxPayerResults.Add(providenceCapitalTaxPayerResult);
    }
    // Trimming runs only when there are several domiciles; with one, it is assumed to be the
    // selection already. Both matching entries are captured before their lists are cleared, and
    // each Single throws if the selected id is absent or repeated.
    if (providenceCapitalTaxPayer.Domiciles.Count > 1)
    {
      ProvidenceCapitalDomicile providenceCapitalDomicile = providenceCapitalTaxPayer.Domiciles.Single(d => d.Id == selection);
      providenceCapitalTaxPayer.Domiciles.Clear();
      ProvidenceCapitalDomicileResult capitalDomicileResult = providenceCapitalTaxPayerResult.CapitalDomicileResults.Single(dr => dr.DomicileId == selection);
      providenceCapitalTaxPayerResult.CapitalDomicileResults.Clear();
      providenceCapitalTaxPayer.Domiciles.Add(providenceCapitalDomicile);
      providenceCapitalTaxPayerResult.CapitalDomicileResults.Add(capitalDomicileResult);
    }
    // The repository takes lists of wrapped variants and results, so each single object is wrapped
    // in a one-item collection.
    List<WrappedBusinessObject<ProvidenceCapitalVariant>> reportVariantData = new List<WrappedBusinessObject<ProvidenceCapitalVariant>>()
    {
      new WrappedBusinessObject<ProvidenceCapitalVariant>()
      {
        Variant = variant
      }
    };
    Collection<VariantResultWrapper<ProvidenceCapitalVariantResult>> reportTaxData = new Collection<VariantResultWrapper<ProvidenceCapitalVariantResult>>()
    {
      new VariantResultWrapper<ProvidenceCapitalVariantResult>()
      {
        Variant = variantResult
      }
    };
    return new ProvidenceCapitalVariantContainer()
    {
      ReportData = ProvidenceCapitalVariantRepository.Instance.BuildDataContainer(reportVariantData, reportTaxData)
    };
  }

  /// <summary>
  /// Produces a single graphic item and registers it with the repository under a fixed data name.
  /// </summary>
  protected override IEnumerable<ReportGraphicData> CreateGraphicData(
    ProvidenceCapitalVariant variant,
    ProvidenceCapitalVariantResult variantResult,
    int selection)
  {
    DomicileReportProcessor.log.DebugFormat("Get graphics data for the domicile {0}", selection);
    return ProvidenceCapitalVariantRepository.Instance.SetGraphicData("providenceCapitalGraphicData", new List<GraphicData>()
    {
      DomicileReportProcessor.BuildSingleDomicileGraphicData(variant, variantResult, selection)
    });
  }

  /// <summary>
  /// Uses FirstOrDefault for the domicile and its result, so a missing one yields an empty graphic
  /// object instead of an exception. The taxpayer result lookup still uses Single and throws if it
  /// is missing.
  /// </summary>
  private static PrCSingleDomicileGraphicData BuildSingleDomicileGraphicData(
    ProvidenceCapitalVariant variant,
    ProvidenceCapitalVariantResult variantResult,
    int selection)
  {
    PrCSingleDomicileGraphicData domicileGraphicData = new PrCSingleDomicileGraphicData();
    // This works on a clone, so the lookup here sees both taxpayers even if
    // CreateItemDataContainer has already trimmed the caller's variant.
    ProvidenceCapitalVariant providenceCapitalVariant = variant.Clone<ProvidenceCapitalVariant>();
    ProvidenceCapitalTaxPayer taxPayer = providenceCapitalVariant.TaxPayerLeading.Domiciles.Any(d => d.Id == selection) ? providenceCapitalVariant.TaxPayerLeading : providenceCapitalVariant.TaxPayerSecond;
    ProvidenceCapitalDomicile providenceCapitalDomicile = taxPayer.Domiciles.FirstOrDefault(d => d.Id == selection);
    ProvidenceCapitalDomicileResult capitalDomicileResult = variantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == taxPayer.Id).CapitalDomicileResults.FirstOrDefault(d => d.DomicileId == selection);
    // An empty PrCSingleDomicileGraphicData is returned, with no totals set, when there is no
    // domicile, no taxable value or no domicile result.
    if (providenceCapitalDomicile == null || providenceCapitalDomicile.TaxableValue == null || capitalDomicileResult == null)
      return domicileGraphicData;
    ProvidenceCapitalTaxesResult taxesTotalResult = capitalDomicileResult.TaxesTotalResult;
    // Description is read from the passed variant rather than the clone; the clone copies it, so
    // both hold the same value.
    domicileGraphicData.Description = variant.Description;
    domicileGraphicData.FederalTax = taxesTotalResult.FederalTax;
    domicileGraphicData.CantonTax = taxesTotalResult.CantonTax;
    domicileGraphicData.MunicipalityTax = taxesTotalResult.MunicipalityTax;
    domicileGraphicData.ParishTaxTotal = taxesTotalResult.ParishTaxTotal;
    // Net capital is the two taxable canton values minus total tax. For example, 100000 + 50000 -
    // 12000 = 138000.
    domicileGraphicData.NetCapital = capitalDomicileResult.TaxableValueResult.TaxableCantonLeading + capitalDomicileResult.TaxableValueResult.TaxableCantonSecond - taxesTotalResult.TotalTax;
    return domicileGraphicData;
  }

  /// <summary>
  /// Returns one entry per variant, keyed by its description; the list does not reject repeated
  /// descriptions. Only domicile nodes carry the true flag, and their ids are the domicile ids that
  /// the other methods compare against the selection.
  /// </summary>
  protected override IEnumerable<KeyValuePair<string, object>> CreateAvailableObjects(
    ReportDefinition reportDefinition,
    IList<ProvidenceCapitalVariant> data)
  {
    if (data == null)
      throw new ArgumentNullException(nameof (data));
    // A null list is rejected before logging, because the log line reads data.Count.
    DomicileReportProcessor.log.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);
    List<KeyValuePair<string, object>> keyValuePairList = new List<KeyValuePair<string, object>>();
    foreach (ProvidenceCapitalVariant capitalVariant in data)
    {
      ReportParameterHierarchyObject hierarchyObject = new ReportParameterHierarchyObject(capitalVariant.Description, false, capitalVariant.Id);
      hierarchyObject.Children.AddRange(DomicileReportProcessor.GetTaxPayerChildren(capitalVariant));
      keyValuePairList.Add(new KeyValuePair<string, object>(capitalVariant.Description, hierarchyObject));
    }
    return keyValuePairList;
  }

  private static Collection<ReportParameterHierarchyObject> GetTaxPayerChildren(
    ProvidenceCapitalVariant data)
  {
    Collection<ReportParameterHierarchyObject> taxPayerChildren = new Collection<ReportParameterHierarchyObject>();
    // The partnership type decides whether a present second taxpayer is listed at all.
    PartnershipType partnership = CommonHelper.GetPartnership(data.Family, data.Partnership);
    if (data.TaxPayerLeading != null)
    {
      // An empty description falls back to the default resource name, so the node always has a
      // label.
      ReportParameterHierarchyObject hierarchyObject = new ReportParameterHierarchyObject(string.IsNullOrEmpty(data.TaxPayerLeading.Description) ? Resources.TaxPayerLeadingDefaultName : data.TaxPayerLeading.Description, false, data.TaxPayerLeading.Id);
      taxPayerChildren.Add(hierarchyObject);
      hierarchyObject.Children.AddRange(DomicileReportProcessor.GetDomicileChildren(data.TaxPayerLeading));
    }
    // The second taxpayer is skipped both when it is absent and when the partnership marks it
    // inactive.
    if (data.TaxPayerSecond != null && CommonHelper.IsSecondTaxPayerActive(partnership))
    {
      ReportParameterHierarchyObject hierarchyObject = new ReportParameterHierarchyObject(string.IsNullOrEmpty(data.TaxPayerSecond.Description) ? Resources.TaxPayerSecondDefaultName : data.TaxPayerSecond.Description, false, data.TaxPayerSecond.Id);
      taxPayerChildren.Add(hierarchyObject);
      hierarchyObject.Children.AddRange(DomicileReportProcessor.GetDomicileChildren(data.TaxPayerSecond));
    }
    return taxPayerChildren;
  }

  private static Collection<ReportParameterHierarchyObject> GetDomicileChildren(
    ProvidenceCapitalTaxPayer taxPayer)
  {
    Collection<ReportParameterHierarchyObject> domicileChildren = new Collection<ReportParameterHierarchyObject>();
    // Each domicile node is labelled by its municipality and holds the domicile id.
    foreach (ProvidenceCapitalDomicile domicile in taxPayer.Domiciles)
      domicileChildren.Add(new ReportParameterHierarchyObject(domicile.DomicileData.Municipality, true, domicile.Id));
    return domicileChildren;
  }

  /// <summary>
  /// Replaces both taxpayer descriptions in place with their partnership display names; the leading
  /// taxpayer must be non-null.
  /// </summary>
  protected override void PrepareItem(ProvidenceCapitalVariant data)
  {
    if (data == null)
      throw new ArgumentNullException(nameof (data));
    data.TaxPayerLeading.Description = PersonNameFormatter.GetPartnershipDisplayName(data.Family, data.Partnership, data.TaxPayerLeading.Description, data.TaxPayerLeading.AssignedPersons, false);
    if (data.TaxPayerSecond == null)
      return;
    data.TaxPayerSecond.Description = PersonNameFormatter.GetPartnershipDisplayName(data.Family, data.Partnership, data.TaxPayerSecond.Description, data.TaxPayerSecond.AssignedPersons, false);
  }

  /// <summary>
  /// Called with the partnership from the calculated result rather than the one stored on the
  /// variant.
  /// </summary>
  private string GetTaxPayerDescription(
    Family family,
    ProvidenceCapitalTaxPayer taxPayer,
    PartnershipType? partnership)
  {
    return PersonNameFormatter.GetPartnershipDisplayName(family, partnership, taxPayer.Description, taxPayer.AssignedPersons, false);
  }
}

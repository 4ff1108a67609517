/*
 * Builds the data for an income and asset repartition report from a list of income variants.
 * ApplyReportParameters reads the preview parameters "Taxpayer" and "Canton" into two fields, and
 * CreateDataContainer needs both to be set. CreateDataContainer picks the variant that holds that
 * taxpayer, sets the chosen canton as the taxpayer's perspective, runs IACalculator and turns the
 * result into an XML string. CreateListObjects separately builds the selection tree of variants,
 * the taxpayers in each, and the cantons of each taxpayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

internal class IncomeAssetRepartitionDataProcessor :
   TaxpayerReportDataProcessor<IncomeVariant, IncomeVariantResult>
{
   private static readonly ILogger _logger = LogManager.GetLogger(typeof(IncomeAssetRepartitionDataProcessor));
   /// <summary>
   /// Fixed identifier returned by DataProcessorId.
   /// </summary>
   private readonly Guid _guid = new Guid("{3E906055-1D3D-4126-BEFA-5344938FC8C3}");
   /// <summary>
   /// Taxpayer id chosen in the report parameters, or null when none was supplied as an int;
   /// GetActiveVariant matches against it.
   /// </summary>
   private int? _taxPayer;
   /// <summary>
   /// Canton to calculate from, or null when the parameter was missing or null.
   /// </summary>
   private CantonType? _canton;

   public override Guid DataProcessorId
   {
      get { return _guid; }
   }

   public override string DataProcessorName
   {
      get { return LorroTia.SelneRel.TaxCalculation.Logic.Properties.Resources.IARepartitionDataProcessorName; }
   }

   protected override ReportDataContainer CreateDataContainer(IList<IncomeVariant> data)
   {
      IncomeVariantResult result = null;
      if (data == null)
      {
         throw new ArgumentNullException("data");
      }

      // Both fields are filled only by ApplyReportParameters, so a missing or ill-typed parameter
      // ends here with an exception.
      if (_taxPayer == null)
      {
         throw new Exception("Invalid taxpayer selection");
      }

      if (_canton == null)
      {
         throw new Exception("Invalid canton selection");
      }

      var container = new ReportDataContainer();
      // When no variant contains the taxpayer, the container is returned without report data.
      var activeVariant = GetActiveVariant(data);

      if (activeVariant != null)
      {
         // The perspective and description changes below go onto the result of Clone, not onto the
         // variant in data.
         var clonedVariant = activeVariant.Clone();
         // If the leading taxpayer does not match, GetActiveVariant found the variant through
         // TaxPayerSecond, so that one is taken.
         var mainTaxPayer = (clonedVariant.TaxPayerLeading.Id == _taxPayer)
            ? clonedVariant.TaxPayerLeading
            : clonedVariant.TaxPayerSecond;

         if (mainTaxPayer != null)
         {
            // Set before Calculate runs, so the calculation is made from the selected canton's
            // perspective.
            mainTaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton = _canton.Value;
         }

         // Runs before the XML is built, so the document carries the formatted partnership names.
         UpdateTaxPayerDescriptions(clonedVariant);

         _logger.DebugFormat("Building report data container for variant {0}", clonedVariant.Description);
         result = IACalculator.Calculate(clonedVariant);

         container.ReportData = processResultToXml(clonedVariant, result);
      }

      return container;
   }

   protected override void ApplyReportParameters(ReportParameterContainer container)
   {
      // Cleared first so that values from an earlier parameter set cannot carry over.
      _taxPayer = null;
      _canton = null;

      // Get parameter that holds the tax payer id (should be leading/second/married)
      var taxpayerParameterValue = container.CustomParameters.Where(parameter => parameter.ProcessingStep == ReportParameterProcessingStepType.Preview)
                                            .SingleOrDefault(parameter => parameter.ParameterKey.Equals("Taxpayer", StringComparison.Ordinal));
      // Only a boxed int is accepted; any other type leaves _taxPayer null. SingleOrDefault throws
      // if two preview parameters share the key.
      if (taxpayerParameterValue != null && taxpayerParameterValue.ParameterValue is int)
      {
         _taxPayer = (int)taxpayerParameterValue.ParameterValue;
      }

      var cantonParameterValue = container.CustomParameters.Where(parameter => parameter.ProcessingStep == ReportParameterProcessingStepType.Preview)
                                          .SingleOrDefault(parameter => parameter.ParameterKey.Equals("Canton", StringComparison.Ordinal));
      // A non-null value that cannot be unboxed to CantonType makes the cast below throw.
      if (cantonParameterValue != null && cantonParameterValue.ParameterValue != null)
      {
         _canton = (CantonType)cantonParameterValue.ParameterValue;
      }
   }

   protected void UpdateTaxPayerDescriptions(IncomeVariant variant)
   {
      // The leading taxpayer is taken to exist; the second one is optional and is skipped when
      // null.
      variant.TaxPayerLeading.Description = PersonNameFormatter.GetPartnershipDisplayName(variant.Family, variant.Partnership, variant.TaxPayerLeading.Description, variant.TaxPayerLeading.AssignedPersons, false);
      if (variant.TaxPayerSecond == null)
      {
         return;
      }

      variant.TaxPayerSecond.Description = PersonNameFormatter.GetPartnershipDisplayName(variant.Family, variant.Partnership, variant.TaxPayerSecond.Description, variant.TaxPayerSecond.AssignedPersons, false);
   }

   protected override IEnumerable<KeyValuePair<string, object>> CreateListObjects(IList<IncomeVariant> data)
   {
      ReportParameterHierarchyObject taxpayer;
      _logger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);

      if (data == null)
      {
         throw new ArgumentNullException("data");
      }

      var variants = new List<KeyValuePair<string, object>>();
      foreach (var variant in data)
      {
         // A variant is listed only when its leading taxpayer has a repartition; the node keeps
         // the variant id, and its children are the taxpayers.
         if (IACalculator.HasRepartition(variant.TaxPayerLeading))
         {
            taxpayer = new ReportParameterHierarchyObject(variant.Description, false, variant.Id);
            taxpayer.Children.AddRange(CreateTaxPayerHierarchyList(variant));
            variants.Add(new KeyValuePair<string, object>(variant.Description, taxpayer));
         }
      }

      return variants;
   }

   private string processResultToXml(IncomeVariant variant, IncomeVariantResult result)
   {
      var report = new RepartitionDocumentCreator(variant, result, CurrentReportDefinition, CurrentParameterContainer);
      return report.CreateXmlString();
   }

   private static List<ReportParameterHierarchyObject> CreateTaxPayerHierarchyList(IncomeVariant variant)
   {
      PartnershipType partnership;
      ReportParameterHierarchyObject joinedTaxpayersTreeElement = null;

      var taxPayerList = new List<ReportParameterHierarchyObject>();

      // The partnership decides whether the second taxpayer counts at all, even when
      // TaxPayerSecond is set.
      partnership = CommonHelper.GetPartnership(variant.Family, variant.Partnership);
      var leadingTaxpayer = CreateTaxPayerHierarchyObject(variant, variant.TaxPayerLeading);
      if (leadingTaxpayer != null)
      {
         taxPayerList.Add(leadingTaxpayer);
      }

      // The second taxpayer is added only when present and active under the partnership; otherwise
      // the list holds at most the leading one.
      if (variant.TaxPayerSecond == null || !CommonHelper.IsSecondTaxPayerActive(partnership))
      {
         return taxPayerList;
      }

      joinedTaxpayersTreeElement = CreateTaxPayerHierarchyObject(variant, variant.TaxPayerSecond);

      if (joinedTaxpayersTreeElement != null)
      {
         taxPayerList.Add(joinedTaxpayersTreeElement);
      }

      return taxPayerList;
   }

   private static ReportParameterHierarchyObject CreateTaxPayerHierarchyObject(IncomeVariant variant, IncomeTaxPayer taxpayer)
   {
      // A null return leaves this taxpayer out of the tree.
      if (!IACalculator.HasRepartition(taxpayer))
      {
         return null;
      }

      var hierarchyObject = new ReportParameterHierarchyObject(PersonNameFormatter.GetPartnershipDisplayName(variant.Family, variant.Partnership, taxpayer.Description, taxpayer.AssignedPersons, false), true, taxpayer.Id);
      // The taxpayer's cantons are attached as its selectable dependent values.
      hierarchyObject.DependantValues.AddRange(CreateTaxPayerCantons(taxpayer));

      return hierarchyObject;
   }

   private static IEnumerable<KeyValuePair<string, object>> CreateTaxPayerCantons(IncomeTaxPayer taxpayer)
   {
      var kvpCollection = new List<KeyValuePair<string, object>>();

      // Only domiciles with no Country are kept, and their Canton values are collected.
      var domiciles = from domicile in taxpayer.Domiciles
                      where domicile.DomicileData.Country == null
                      select domicile.DomicileData.Canton;
      // Distinct removes repeats, so two domiciles in the same canton give a single entry, keyed
      // by the canton's ToString text with the enum value as value.
      var cantons = (from domicile in domiciles
                    select domicile).Distinct();

      var cantonKVPs = from canton in cantons
                       select new KeyValuePair<string, object>(canton.ToString(), canton);
      kvpCollection.AddRange(cantonKVPs);

      return kvpCollection;
   }

   private IncomeVariant GetActiveVariant(IList<IncomeVariant> data)
   {
      // A match as leading taxpayer wins over a match as second. With variants A (leading 5) and B
      // (leading 7, second 5) and _taxPayer 5, A is returned; if nothing matches, the result is
      // null.
      if (data.Any(variant => variant.TaxPayerLeading.Id == _taxPayer))
      {
         return data.First(variant => variant.TaxPayerLeading.Id == _taxPayer);
      }

      return data.FirstOrDefault(variant => variant.TaxPayerSecond != null && variant.TaxPayerSecond.Id == _taxPayer);
   }
}

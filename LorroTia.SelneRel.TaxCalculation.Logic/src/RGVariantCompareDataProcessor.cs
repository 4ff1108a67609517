/*
 * Supplies the real estate gain variant comparison report with its data. The base
 * ReportVariantProcessor gets the singleton RGVariantContainerHandler as its data source and calls
 * the overrides here. Variants are offered to the report parameter as description and id pairs,
 * and the chosen variant is found again by its id. Each variant is calculated with RGCalculator,
 * and its per-domicile taxes are summed into one graphic block. The difference between two
 * variants is the comparing total minus the main total. ResetVariant rewrites the taxpayer
 * descriptions as partnership display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

internal class RGVariantCompareDataProcessor : ReportVariantProcessor<RealestateSaleVariant,
                                                                      RealestateSaleVariantResult,
                                                                      RGGraphicBlockData>
{
   /// <summary>
   /// Static, so one logger serves every instance of this processor.
   /// </summary>
   private static readonly ILogger __log = LogManager.GetLogger(typeof(RGVariantCompareDataProcessor));

   private readonly Guid __dataProcessorId = new Guid("{ED234567-1852-4F08-A2A2-1A837CA72041}");

   internal RGVariantCompareDataProcessor()
      : base(RGVariantContainerHandler.Instance)
   {
   }

   public override Guid DataProcessorId => __dataProcessorId;

   public override string DataProcessorName => Resources.RGVariantCompareDataProcessorName;

   /// <summary>
   /// Each variant becomes one pair, with its Description as the key and its Id as the value.
   /// TryGetVariant later matches that Id against the selected parameter value. An empty list
   /// yields an empty list.
   /// </summary>
   protected override IList<KeyValuePair<string,object>> GetObjectForReportParameter(
      IList<RealestateSaleVariant> variants)
   {
      __log.DebugFormat("Get list of key value pairs for variant selection");

      return variants.Select(v => new KeyValuePair<string,object>(v.Description,
                                                                  v.Id)).ToList();
   }

   protected override bool TryGetVariant(IList<RealestateSaleVariant> variants,
                                         CustomReportParameterValue parameter,
                                         out RealestateSaleVariant variant)
   {
      if (parameter == null)
      {
         throw new ArgumentNullException(nameof(parameter));
      }

      __log.DebugFormat("Get variant related to parameter value");

      // The out value must be set on every path. It stays null when the parameter value does not
      // parse as an int or when no variant has that id, so the method then returns false.
      variant = null;
      if (TryGetInt(parameter.ParameterValue,
                    out int selectedVariantId))
      {
         // SingleOrDefault returns null when no id matches and throws when two variants share the
         // same id.
         variant = variants.SingleOrDefault(v => v.Id == selectedVariantId);
      }

      return variant != null;
   }

   protected override RealestateSaleVariantResult CreateResultData(RealestateSaleVariant variant)
   {
      return RGCalculator.Calculate(variant);
   }

   protected override decimal CalculateDifference(RealestateSaleVariantResult mainVariantResult,
                                                  RealestateSaleVariantResult comparingVariantResult)
   {
      if (mainVariantResult == null)
      {
         throw new ArgumentNullException(nameof(mainVariantResult));
      }

      if (comparingVariantResult == null)
      {
         throw new ArgumentNullException(nameof(comparingVariantResult));
      }

      // A positive result means the comparing variant costs more. For example, a main total of
      // 10000 and a comparing total of 12500 give 2500.
      return comparingVariantResult.VariantTotal - mainVariantResult.VariantTotal;
   }

   protected override BasicGraphicBlockData CreateGraphicBlock(RealestateSaleVariant variant,
                                                               RealestateSaleVariantResult result)
   {
      if (variant == null)
      {
         throw new ArgumentNullException(nameof(variant));
      }

      if (result == null)
      {
         throw new ArgumentNullException(nameof(result));
      }

      var data = new RGGraphicBlockData();

      // Flattens the domicile results of all taxpayers. Two taxpayers with two domiciles each
      // therefore add four results into the same block.
      foreach (var domicileResult in result.TaxPayerResults.SelectMany(tr => tr.DomicileResults))
      {
         data.MunicipalityTax += domicileResult.TaxesGain.MunicipalityTax;
         data.NetGain += domicileResult.TaxableValueResult.NetGain;
         data.ParishTaxTotal += domicileResult.TaxesGain.ParishTaxTotal;
         data.CantonTax += domicileResult.TaxesGain.CantonTax;
         data.TransferSellerTax += domicileResult.TaxesTransfer.TransferDueSellerTax;
      }
      // Runs after the loop because it adds up the summed canton, municipality, parish and
      // transfer amounts together with FederalTax.
      data.TotalTax = data.CantonTax + data.FederalTax + data.MunicipalityTax + data.ParishTaxTotal +
                      data.TransferSellerTax;
      data.Description = variant.Description;

      return data;
   }

   protected override void ResetVariant(RealestateSaleVariant variant)
   {
      if (variant == null)
      {
         throw new ArgumentNullException(nameof(variant));
      }

      // Stays null when the variant has no RealEstatePartnership. The same value is then passed to
      // the formatter for both taxpayers.
      PartnershipType? partnership = null;
      if (variant.RealEstatePartnership.HasValue)
      {
         partnership = RealEstatePartnershipTypeConverter.Instance.Convert(variant.RealEstatePartnership.Value);
      }

      variant.TaxPayerLeading.Description =
         PersonNameFormatter.GetPartnershipDisplayName(
            variant.Family,
            partnership,
            variant.TaxPayerLeading.Description,
            variant.TaxPayerLeading.AssignedPersons,
            true);

      // The second taxpayer can be null, for example after RGVariantContainerHandler clears an
      // inactive one, so it is renamed only when present.
      if (variant.TaxPayerSecond != null)
      {
         variant.TaxPayerSecond.Description =
            PersonNameFormatter.GetPartnershipDisplayName(
               variant.Family,
               partnership,
               variant.TaxPayerSecond.Description,
               variant.TaxPayerSecond.AssignedPersons,
               true);
      }
   }
}

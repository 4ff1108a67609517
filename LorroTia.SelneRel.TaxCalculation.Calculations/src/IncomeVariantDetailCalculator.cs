using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Partial calculation for calculation of federal and canton tariff
/// </summary>
class IncomeVariantDetailCalculator
{
   /// <summary>
   /// Set tariff
   /// </summary>
   /// <param name="variant">Variant</param>
   /// <param name="variantResult">VariantResult</param>
   /// <param name="calculatedDetails">IntermediateResults</param>
   public void CalculateVariantDetails(IncomeVariant variant, IncomeVariantResult variantResult, Collection<DomicileResultBuilder> calculatedDetails)
   {
      if (variant == null) { throw new ArgumentNullException("variant"); }
      if (calculatedDetails == null) { throw new ArgumentNullException("calculatedDetails"); }
      if (variantResult == null) { throw new ArgumentNullException("variantResult"); }

      // The variant's Year is passed on as "month" to the tariff and wrapper calls, so these names
      // refer to the same value.
      int month = variant.Year;
      Family family = variant.Family;
      PartnershipType partnershipType = variantResult.Partnership;
      int id = variant.TaxPayerLeading.Id;
      int? idSecond = variant.TaxPayerSecond?.Id;

      // get corresponding details
      DomicileResultBuilder
         calcDetailsLeading = GetResult(calculatedDetails, id);

      IncomeTaxPayerResult
         taxPayerResultLeading = GetTaxPayerResult(calcDetailsLeading);

      IncomeTaxPayer
         taxPayerLeading = GetTaxPayer(calcDetailsLeading);

      ICollection<IncomeDomicileResult>
         domicileResultsLeading = GetIncomeDomicileResults(calcDetailsLeading);

      decimal
         otherNetIncomeLeading = GetOtherNetIncome(domicileResultsLeading);

      DomicileResultBuilder
         calcDetailsSecond = null;
      IncomeTaxPayerResult
         taxPayerResultSecond = null;
      IncomeTaxPayer
         taxPayerSecond = null;
      // Without a second tax payer, its net income stays 0 and its result stays null, so the
      // tariff calls fall back to 0 children and TaxPayer2 responsibility.
      decimal
         otherNetIncomeSecond = 0;

      if (idSecond != null)
      {
         // A second tax payer id with no matching entry leaves all second values at their
         // defaults, like having no second tax payer at all.
         calcDetailsSecond = GetResult(calculatedDetails, (int) idSecond);

         if (calcDetailsSecond != null)
         {
            taxPayerSecond = GetTaxPayer(calcDetailsSecond);

            taxPayerResultSecond = GetTaxPayerResult(calcDetailsSecond);

            ICollection<IncomeDomicileResult>
               domicileResultsSecond = GetIncomeDomicileResults(calcDetailsSecond);

            otherNetIncomeSecond = GetOtherNetIncome(domicileResultsSecond);
         }
      }

      // Both calls receive the incomes in leading-then-second order, and the isLeadingTaxPayer
      // flag decides which one counts as the own income inside SetTariffTaxPayer.
      SetTariffTaxPayer(month, family, partnershipType, calcDetailsLeading, taxPayerLeading, taxPayerResultLeading,
                        taxPayerResultSecond,
                        otherNetIncomeLeading, otherNetIncomeSecond,
                        true);

      // When calcDetailsSecond is null, this call does nothing, because SetTariffTaxPayer skips a
      // null result.
      SetTariffTaxPayer(month, family, partnershipType, calcDetailsSecond, taxPayerSecond, taxPayerResultSecond,
                        taxPayerResultLeading,
                        otherNetIncomeLeading, otherNetIncomeSecond,
                        false);
   }

   #region helper methods

   /// <summary>
   /// Sets the TariffType of the TaxPayer.
   /// </summary>
   /// <param name="month">Month</param>
   /// <param name="family">Family</param>
   /// <param name="partnershipType">Partnership</param>
   /// <param name="result">Calculation result of tax payer.</param>
   /// <param name="taxPayer">TaxPayer</param>
   /// <param name="taxPayerResult">TaxPayerResult</param>
   /// <param name="otherNetIncome">Other net income</param>
   /// <param name="otherTaxPayerNetIncome">Other TaxPayer net income</param>
   /// <param name="isLeadingTaxPayer">If <code>true</code>, then the current TaxPayer is the leading TaxPayer</param>
   /// <param name="otherTaxPayerResult">Tax payer result of the other tax payer.</param>
   private void SetTariffTaxPayer(int month, Family family,
                                  PartnershipType partnershipType,
                                  DomicileResultBuilder result,
                                  IncomeTaxPayer taxPayer,
                                  IncomeTaxPayerResult taxPayerResult, IncomeTaxPayerResult otherTaxPayerResult,
                                  decimal otherNetIncome, decimal otherTaxPayerNetIncome,
                                  bool isLeadingTaxPayer)
   {
      // A null result means there is no tax payer to set a tariff for, so nothing is written.
      if (result != null)
      {
         // The incomes are swapped for the second tax payer. With leading 80000 and second 50000,
         // the leading call gets (80000, 50000) and the second call gets (50000, 80000).
         decimal
            netIncomeSum = (isLeadingTaxPayer) ? otherNetIncome : otherTaxPayerNetIncome,
            otherTaxPayernetIncomeSum = (isLeadingTaxPayer) ? otherTaxPayerNetIncome : otherNetIncome;

         TariffType
            tariffType = CalculateTariffFederal(family, isLeadingTaxPayer, partnershipType, month,
                                                taxPayerResult.ChildrenCount, taxPayerResult.ChildrenResponsibility,
                                                otherTaxPayerResult?.ChildrenCount ?? 0,
                                                otherTaxPayerResult?.ChildrenResponsibility ?? ChildrenResponsibilityType.None,
                                                netIncomeSum, otherTaxPayernetIncomeSum);

         // A tariff set on the tax payer wins over the calculated federal tariff.
         taxPayerResult.TariffFederation = 
            Utilities.GetValueFromOverriddenOrDefaultValue(taxPayer.TariffFederation, tariffType);

         foreach (var detailItem in result.DomicileResults)
         {
            DomicileData
               domicileData = detailItem.Domicile.DomicileData;
            
            // The cantonal tariff is set only for domestic domiciles, meaning those with no
            // Country. Foreign domiciles keep whatever TariffCanton they already had.
            if (domicileData.Country == null)
            {
               var tariffTypeCanton =
                  CalculateTariffCanton(domicileData.Canton,
                                        family,
                                        isLeadingTaxPayer,
                                        partnershipType,
                                        month,
                                        taxPayerResult.ChildrenCount,
                                        taxPayerResult.ChildrenResponsibility,
                                        otherTaxPayerResult?.ChildrenCount ?? 0,
                                        otherTaxPayerResult?.ChildrenResponsibility ?? ChildrenResponsibilityType.None,
                                        netIncomeSum, otherTaxPayernetIncomeSum);

               // A tariff set on the domicile wins over the calculated cantonal tariff.
               detailItem.DomicileResult.TariffCanton =
                  Utilities.GetValueFromOverriddenOrDefaultValue(detailItem.Domicile.TariffCanton, tariffTypeCanton);
            }

         }
      }
   }

   /// <summary>
   /// Returns the corresponding results.
   /// </summary>
   /// <param name="inCollection">Collection of results</param>
   /// <param name="taxPayerId">Tax payer Id</param>
   /// <returns>Corresponding results</returns>
   private DomicileResultBuilder GetResult(Collection<DomicileResultBuilder> inCollection, int taxPayerId)
   {
      // SingleOrDefault returns null when no entry matches and throws when two entries share the
      // tax payer id, so ids must be unique in the collection.
      return inCollection.SingleOrDefault(d => d.TaxPayerResult.TaxPayer.Id == taxPayerId);
   }

   private IncomeTaxPayerResult GetTaxPayerResult(DomicileResultBuilder inResult)
   {
      return inResult.TaxPayerResult.TaxPayerResult;
   }

   private IncomeTaxPayer GetTaxPayer(DomicileResultBuilder inResult)
   {
      return inResult.TaxPayerResult.TaxPayer;
   }

   /// <summary>
   /// Returns the corresponding domicile results.
   /// </summary>
   /// <param name="inResult">Intermediate Tax Payer Result</param>
   /// <returns>Corresponding results</returns>
   private List<IncomeDomicileResult> GetIncomeDomicileResults(DomicileResultBuilder inResult)
   {
      return inResult.DomicileResults.Select(d => d.DomicileResult).ToList();
   }

   /// <summary>
   /// Returns the tariff type of the Federation.
   /// </summary>
   /// <param name="family">Family</param>
   /// <param name="isLeadingTaxPayer">If true, the tax payer is leading the variant, if false, he is the second taxpayer.</param>
   /// <param name="partnershipType">Partnership</param>
   /// <param name="month">Month</param>
   /// <param name="childrenCountTaxPayer">Amount of children of the TaxPayer</param>
   /// <param name="childrenResponsibilityTaxPayer">Children responsibility type of the TaxPayer</param>
   /// <param name="childrenCountOtherTaxPayer">Amount of children of the other TaxPayer</param>
   /// <param name="childrenResponsibilityOtherTaxPayer">Children responsibility type of the other TaxPayer</param> 
   /// <param name="netIncomeLeading">NetIncome of the leading TaxPayer</param>
   /// <param name="netIncomeSecond">NetIncome of the second TaxPayer</param>
   private TariffType CalculateTariffFederal(Family family,
                                             bool isLeadingTaxPayer, PartnershipType partnershipType, int month,
                                             int childrenCountTaxPayer, ChildrenResponsibilityType childrenResponsibilityTaxPayer,
                                             int childrenCountOtherTaxPayer, ChildrenResponsibilityType childrenResponsibilityOtherTaxPayer,
                                             decimal netIncomeLeading, decimal netIncomeSecond)
   {
      // ChildrenAssignment decides which child counts each partner uses for the tariff, based on
      // partnership, responsibilities and both net incomes.
      int taxpayerForParameters, otherTaxPayerForParameters;

      FamilyCalculator.ChildrenAssignment(family,
                                          isLeadingTaxPayer,
                                          partnershipType,
                                          childrenCountTaxPayer,
                                          childrenResponsibilityTaxPayer,
                                          childrenCountOtherTaxPayer,
                                          childrenResponsibilityOtherTaxPayer,
                                          netIncomeLeading,
                                          netIncomeSecond,
                                          out taxpayerForParameters,
                                          out otherTaxPayerForParameters);

      // Note the argument order: the other tax payer's count goes before this tax payer's count.
      return
         TaxWrapper.Instance.GetTariffFederal(month,
                                              partnershipType,
                                              otherTaxPayerForParameters,
                                              taxpayerForParameters,
                                              netIncomeLeading,
                                              netIncomeSecond);
   }

   /// <summary>
   /// Calculates the TariffType of the canton.
   /// </summary>
   /// <param name="canton">Canton</param>
   /// <param name="family">Family</param>
   /// <param name="isLeadingTaxPayer">If true, the tax payer is leading the variant, if false, he is the second taxpayer.</param>
   /// <param name="partnershipType">Type of partnership (married or single)</param>
   /// <param name="month">Month</param>
   /// <param name="childrenCountTaxPayer">Count of children of the taxpayer of the taxpayer sum.</param>
   /// <param name="childrenResponsibilityTaxPayer">Children responsibility type of the taxpayer sum.</param>
   /// <param name="childrenCountOtherTaxPayer">Count of children of the other tax payer.</param>
   /// <param name="childrenResponsibilityOtherTaxPayer">Children responsibility type of the other tax payer.</param>
   /// <param name="netIncomeTaxPayer">Taxable income of the taxpayer.</param>
   /// <param name="netIncomeOtherTaxPayer">Taxable income of the other taxpayer.</param>
   /// <returns>TariffType of the canton</returns>
   private TariffType CalculateTariffCanton(
      CantonType canton, Family family, bool isLeadingTaxPayer, PartnershipType partnershipType, int month,
      int childrenCountTaxPayer, ChildrenResponsibilityType childrenResponsibilityTaxPayer,
      int childrenCountOtherTaxPayer, ChildrenResponsibilityType childrenResponsibilityOtherTaxPayer,
      decimal netIncomeTaxPayer, decimal netIncomeOtherTaxPayer)
   {
      int taxpayerForParameters, otherTaxPayerForParameters;

      FamilyCalculator.ChildrenAssignment(family,
                                          isLeadingTaxPayer,
                                          partnershipType,
                                          childrenCountTaxPayer,
                                          childrenResponsibilityTaxPayer,
                                          childrenCountOtherTaxPayer,
                                          childrenResponsibilityOtherTaxPayer,
                                          netIncomeTaxPayer,
                                          netIncomeOtherTaxPayer,
                                          out taxpayerForParameters,
                                          out otherTaxPayerForParameters);

      // As in the federal call, the other tax payer's count comes first, followed by this tax
      // payer's count.
      return
         TaxWrapper.Instance.GetTariffCanton(canton,
                                             month,
                                             partnershipType,
                                             otherTaxPayerForParameters,
                                             taxpayerForParameters,
                                             netIncomeTaxPayer,
                                             netIncomeOtherTaxPayer);
   }

   /// <summary>
   /// Returns other net income.
   /// </summary>
   /// <param name="domicileResults">Domicile results</param>
   /// <returns>Other net income</returns>
   private decimal GetOtherNetIncome(ICollection<IncomeDomicileResult> domicileResults)
   {
      // A null collection gives 0, and so does an empty one.
      decimal result = 0;

      if (domicileResults != null)
      {
         result = domicileResults.Sum(d => 
         {
            // A domicile with no taxable value result contributes nothing to the sum.
            if (d.TaxableValueResult == null)
            {
               return decimal.Zero;
            }
            decimal? taxableIncomCanton = d.TaxableValueResult.NetIncome;
            // NetIncome takes priority. TaxableIncomeCanton is used only when NetIncome is null.
            // For example, domiciles with NetIncome 30000 and null NetIncome with
            // TaxableIncomeCanton 5000 sum to 35000.
            if (taxableIncomCanton != null)
            {
               return (decimal)taxableIncomCanton;
            }
            return d.TaxableValueResult.TaxableIncomeCanton;
         });
      }

      return result;
   }
   #endregion

}

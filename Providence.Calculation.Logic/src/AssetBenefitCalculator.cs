/*
 * Converts a person's financial-asset benefits into Benefit results for one event category:
 * retirement, death or disability. For each asset, the provider comes from the asset type. Each
 * benefit on the asset becomes Asset or AssetIncome depending on whether it is capital. Benefits
 * that have already ended are dropped, and the rest are built through CreateBenefit with the
 * Finance pillar. The same argument position carries zero here, where income benefits pass the
 * settings' inflation index.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using Providence.Calculation.Logic;

internal class AssetBenefitCalculator : BenefitCalculatorBase {

   /// <summary>
   /// Returns an empty list when the person or their assets are null, or when the settings exclude
   /// assets. A Retirement call must supply targetTypeRetirement whenever any benefit carries the
   /// Retirement flag.
   /// </summary>
   public List<Benefit> CalculateAssetBenefits(EventCategoryType eventCategoryType, DateTime dateNow, DateTime effectiveDate, bool hasCapitalGain, Family family, Person person, ProvidenceSettings settings, EventType? targetTypeRetirement = null) {
      EventType benefitEvent;
      List<Benefit> benefits = new List<Benefit>();

      if (person?.FinancialAssets == null) {
         return benefits;
      }

      if (!settings.AnalyseIncludingAssets) {
         return benefits;
      }

      foreach (FinancialAsset financialAsset in person.FinancialAssets) {

         ProviderType provider = GetProviderForFinancialAsset(financialAsset);

         foreach (FinancialAssetBenefit benefit in financialAsset.Benefits) {

            BenefitType benefitType =
               benefit.IsCapital ?
                  BenefitType.Asset :
                  BenefitType.AssetIncome;

            // The comparison is inclusive, so a benefit whose end date equals dateNow counts as
            // ended and produces nothing.
            if (benefit.EndDate.HasValue && benefit.EndDate.Value <= dateNow) {
               continue;
            }

            if (eventCategoryType == EventCategoryType.Retirement) {
               if (benefit.Events.HasFlag(EventType.Retirement)) {
                  // The check runs only when a retirement-flagged benefit is met, so a call
                  // without a target still succeeds for assets lacking that flag.
                  if (targetTypeRetirement == null) {
                     throw new InvalidOperationException("targetTypeRetirement is null");
                  }

                  // The benefit is recorded under the caller's target event type rather than the
                  // plain Retirement flag.
                  benefits.Add(CreateBenefit(targetTypeRetirement.Value, dateNow, effectiveDate, PillarType.Finance, provider, benefitType, financialAsset.Description, benefit.Amount, benefit.IsCapital, benefit.StartDate, benefit.EndDate, decimal.Zero, person.Id, true));
               }

            }

            if (eventCategoryType == EventCategoryType.Death) {
               // Only the death flags (illness, accident) are carried over, so other flags on the
               // benefit never reach a death result.
               benefitEvent = EventType.None;

               if (benefit.Events.HasFlag(EventType.DeathIllness)) {
                  benefitEvent |= EventType.DeathIllness;
               }

               if (benefit.Events.HasFlag(EventType.DeathAccident)) {
                  benefitEvent |= EventType.DeathAccident;
               }

               if (benefitEvent != EventType.None) {
                  benefits.Add(CreateBenefit(benefitEvent, dateNow, effectiveDate, PillarType.Finance, provider, benefitType, financialAsset.Description, benefit.Amount, benefit.IsCapital, benefit.StartDate, benefit.EndDate, decimal.Zero, person.Id, true));
               }

            }

            if (eventCategoryType == EventCategoryType.Disability) {

               benefitEvent = EventType.None;
               if (benefit.Events.HasFlag(EventType.DisabilityIllness)) {
                  benefitEvent |= EventType.DisabilityIllness;
               }
               if (benefit.Events.HasFlag(EventType.DisabilityAccident)) {
                  benefitEvent |= EventType.DisabilityAccident;
               }

               if (benefitEvent != EventType.None) {
                  DateTime startDate;
                  // A capital payout cannot start before the earlier of the first possible event
                  // benefit date and the person's OASI retirement date, computed for the current
                  // year. A later benefit start date still wins. Example: if the first possible
                  // date falls after the retirement date, the retirement date is the floor; if the
                  // benefit itself starts later than that, its own start is kept.
                  if (benefit.IsCapital) {

                     DateTime firstPossibleCapitalDate = CommonHelper.GetEventBenefitStartDate(eventCategoryType, dateNow, settings);
                     DateTime maxRuleSettingsOasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(person.Gender, person.DateOfBirth, dateNow.Year);
                     DateTime minCalculatedDate = DateTimeHelper.Min(firstPossibleCapitalDate, maxRuleSettingsOasiRetirementDate);
                     startDate = DateTimeHelper.Max(benefit.StartDate, minCalculatedDate);
                  } else {
                     // Non-capital income from an asset keeps its own start date unchanged.
                     startDate = benefit.StartDate;
                  }

                  benefits.Add(CreateBenefit(benefitEvent, dateNow, effectiveDate, PillarType.Finance, provider, benefitType, financialAsset.Description, benefit.Amount, benefit.IsCapital, startDate, benefit.EndDate, decimal.Zero, person.Id, true));

               }

            }
         }
      }

      return benefits;
   }

   /// <summary>
   /// Any asset type outside the three handled ones throws, aborting the whole calculation for the
   /// person.
   /// </summary>
   private static ProviderType GetProviderForFinancialAsset(FinancialAsset financialAsset) {
      ProviderType providerType;
      switch (financialAsset.FinancialAssetType) {
         case FinancialAssetType.MaxAvailable:
            providerType = ProviderType.FinanceMisc;
            break;
         case FinancialAssetType.Investment:
            providerType = ProviderType.FinanceSecurity;
            break;
         case FinancialAssetType.RealEstate:
            providerType = ProviderType.FinanceRealEstate;
            break;
         default:
            throw new NotImplementedException("missing asset type");
      }

      return providerType;
   }

}

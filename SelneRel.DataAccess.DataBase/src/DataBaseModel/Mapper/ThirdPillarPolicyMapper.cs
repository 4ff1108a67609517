/*
 * Copies a third pillar insurance policy between its entity and its business object. Each Perform
 * override first rejects null arguments, then assigns the same thirty-six properties in the same
 * order. The properties are grouped by benefit: retirement, daily allowance, disability capital,
 * disability pension, death capital and survivor pension. Each risk group splits its amounts by
 * accident and illness and has its own expiration date. No value is converted or checked, so the
 * two directions are exact mirrors and a round trip returns what was stored.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class ThirdPillarPolicyMapper : Mapper<ThirdPillarPolicy, ThirdPillarPolicyEntity>
  {
    /// <inheritdoc />
    protected override void Perform(ThirdPillarPolicyEntity source, ThirdPillarPolicy target)
    {
      // A null argument throws ArgumentNullException before any assignment.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // Identity and classification come first: Id, the owning details key, description, the
      // existing flag and the pillar 3a flag.
      target.Id = source.Id;
      target.ThirdPillarDetailsId = source.ThirdPillarDetailsId;
      target.Description = source.Description;
      target.IsExisting = source.IsExisting;
      target.IsPillar3a = source.IsPillar3a;
      // Premium values are copied as plain values, and nothing here derives one from another.
      target.AnnualPremium = source.AnnualPremium;
      target.PremiumWaiver = source.PremiumWaiver;
      target.SinglePremium = source.SinglePremium;
      target.ProductTemplateId = source.ProductTemplateId;
      target.ExpirationDate = source.ExpirationDate;
      target.RetirementCapitalGuaranteed = source.RetirementCapitalGuaranteed;
      target.RetirementCapitalSurplus = source.RetirementCapitalSurplus;
      target.RetirementPensionGuaranteed = source.RetirementPensionGuaranteed;
      target.RetirementPensionSurplus = source.RetirementPensionSurplus;
      // Waiting periods and durations are copied unchanged, so whatever unit the business object
      // uses is the unit that is stored.
      target.DailyAllowanceWaitingPeriodInDays = source.DailyAllowanceWaitingPeriodInDays;
      target.DailyAllowanceYearlyAmountAccident = source.DailyAllowanceYearlyAmountAccident;
      target.DailyAllowanceYearlyAmountIllness = source.DailyAllowanceYearlyAmountIllness;
      target.DailyAllowanceExpirationDate = source.DailyAllowanceExpirationDate;
      target.DailyAllowanceDurationInDays = source.DailyAllowanceDurationInDays;
      // Disability capital follows the daily allowance layout: waiting period, accident and
      // illness amounts, and expiration date.
      target.DisabilityCapitalWaitingPeriodInDays = source.DisabilityCapitalWaitingPeriodInDays;
      target.DisabilityCapitalYearlyAmountAccident = source.DisabilityCapitalYearlyAmountAccident;
      target.DisabilityCapitalYearlyAmountIllness = source.DisabilityCapitalYearlyAmountIllness;
      target.DisabilityCapitalExpirationDate = source.DisabilityCapitalExpirationDate;
      target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
      target.DisabilityPensionYearlyAmountAccident = source.DisabilityPensionYearlyAmountAccident;
      target.DisabilityPensionYearlyAmountIllness = source.DisabilityPensionYearlyAmountIllness;
      target.DisabilityPensionExpirationDate = source.DisabilityPensionExpirationDate;
      // DisabilityPensionIndex sits with the pension fields but is copied unchanged like the rest.
      target.DisabilityPensionIndex = source.DisabilityPensionIndex;
      target.DeathCapitalAccident = source.DeathCapitalAccident;
      target.DeathCapitalIllness = source.DeathCapitalIllness;
      target.DeathCapitalExpirationDate = source.DeathCapitalExpirationDate;
      // ProductDescription sits between the death and survivor groups, and the write override
      // keeps it in the same position, so the two lists can be compared line by line.
      target.ProductDescription = source.ProductDescription;
      target.SurvivorPensionAccident = source.SurvivorPensionAccident;
      target.SurvivorPensionIllness = source.SurvivorPensionIllness;
      target.SurvivorPensionExpirationDate = source.SurvivorPensionExpirationDate;
      target.SurrenderValue = source.SurrenderValue;
    }

    /// <inheritdoc />
    protected override void Perform(ThirdPillarPolicy source, ThirdPillarPolicyEntity target)
    {
      // The write direction keeps the same guards, so a null source or target throws before the
      // entity is changed.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // From here on the list mirrors the read override, so a new policy property needs an
      // assignment in both overrides or it is copied one way only.
      target.Id = source.Id;
      target.ThirdPillarDetailsId = source.ThirdPillarDetailsId;
      target.Description = source.Description;
      target.IsExisting = source.IsExisting;
      target.IsPillar3a = source.IsPillar3a;
      target.AnnualPremium = source.AnnualPremium;
      target.PremiumWaiver = source.PremiumWaiver;
      target.SinglePremium = source.SinglePremium;
      target.ProductTemplateId = source.ProductTemplateId;
      target.ExpirationDate = source.ExpirationDate;
      target.RetirementCapitalGuaranteed = source.RetirementCapitalGuaranteed;
      target.RetirementCapitalSurplus = source.RetirementCapitalSurplus;
      target.RetirementPensionGuaranteed = source.RetirementPensionGuaranteed;
      target.RetirementPensionSurplus = source.RetirementPensionSurplus;
      // Daily allowance values go back unchanged, including the duration that only this group has.
      target.DailyAllowanceWaitingPeriodInDays = source.DailyAllowanceWaitingPeriodInDays;
      target.DailyAllowanceYearlyAmountAccident = source.DailyAllowanceYearlyAmountAccident;
      target.DailyAllowanceYearlyAmountIllness = source.DailyAllowanceYearlyAmountIllness;
      target.DailyAllowanceExpirationDate = source.DailyAllowanceExpirationDate;
      target.DailyAllowanceDurationInDays = source.DailyAllowanceDurationInDays;
      target.DisabilityCapitalWaitingPeriodInDays = source.DisabilityCapitalWaitingPeriodInDays;
      target.DisabilityCapitalYearlyAmountAccident = source.DisabilityCapitalYearlyAmountAccident;
      target.DisabilityCapitalYearlyAmountIllness = source.DisabilityCapitalYearlyAmountIllness;
      target.DisabilityCapitalExpirationDate = source.DisabilityCapitalExpirationDate;
      target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
      target.DisabilityPensionYearlyAmountAccident = source.DisabilityPensionYearlyAmountAccident;
      target.DisabilityPensionYearlyAmountIllness = source.DisabilityPensionYearlyAmountIllness;
      target.DisabilityPensionExpirationDate = source.DisabilityPensionExpirationDate;
      // The pension index is written as it is, and nothing here recalculates indexed amounts.
      target.DisabilityPensionIndex = source.DisabilityPensionIndex;
      target.DeathCapitalAccident = source.DeathCapitalAccident;
      target.DeathCapitalIllness = source.DeathCapitalIllness;
      target.DeathCapitalExpirationDate = source.DeathCapitalExpirationDate;
      target.ProductDescription = source.ProductDescription;
      target.SurvivorPensionAccident = source.SurvivorPensionAccident;
      target.SurvivorPensionIllness = source.SurvivorPensionIllness;
      target.SurvivorPensionExpirationDate = source.SurvivorPensionExpirationDate;
      // After this line the entity holds a copy of every property the read override fills, which
      // keeps the two directions symmetric.
      target.SurrenderValue = source.SurrenderValue;
    }
  }
}

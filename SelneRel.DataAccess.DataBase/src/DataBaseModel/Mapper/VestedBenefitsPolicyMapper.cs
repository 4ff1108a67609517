/*
 * Maps a vested benefits policy between entity and business object. Both Perform overrides check
 * for null arguments and then copy the same fifteen properties. These cover identity and contract
 * data, the retirement capital, three expiration dates for retirement, disability and death, and
 * benefit amounts split by accident and illness. Nothing is converted or derived.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class VestedBenefitsPolicyMapper : Mapper<VestedBenefitsPolicy, VestedBenefitsPolicyEntity>
  {
    /// <inheritdoc />
    protected override void Perform(VestedBenefitsPolicyEntity source, VestedBenefitsPolicy target)
    {
      // A null source or target throws ArgumentNullException before any assignment.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.LobDetailsId = source.LobDetailsId;
      target.Description = source.Description;
      target.ContractNumber = source.ContractNumber;
      target.RetirementCapital = source.RetirementCapital;
      // Each risk has its own expiration date instead of one shared date for the policy.
      target.ExpirationDateRetirement = source.ExpirationDateRetirement;
      target.ExpirationDateDisability = source.ExpirationDateDisability;
      target.ExpirationDateDeath = source.ExpirationDateDeath;
      // The waiting period is copied unchanged, and in this mapper only the disability pension has
      // one.
      target.DisabilityPensionWaitingPeriodInDays =  source.DisabilityPensionWaitingPeriodInDays;
      target.DisabilityPensionAccident = source.DisabilityPensionAccident;
      target.DisabilityPensionIllness = source.DisabilityPensionIllness;
      target.DeathCapitalAccident = source.DeathCapitalAccident;
      target.DeathCapitalIllness = source.DeathCapitalIllness;
      // Disability capital lists illness before accident, the reverse of the other pairs; the
      // order has no effect because each line is a separate assignment.
      target.DisabilityCapitalIllness = source.DisabilityCapitalIllness;
      target.DisabilityCapitalAccident = source.DisabilityCapitalAccident;
    }

    /// <inheritdoc />
    protected override void Perform(VestedBenefitsPolicy source, VestedBenefitsPolicyEntity target)
    {
      // The write direction repeats the null checks, so a failed call leaves the entity unchanged.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // Same fifteen assignments as the read override, in the same order.
      target.Id = source.Id;
      target.LobDetailsId = source.LobDetailsId;
      target.Description = source.Description;
      target.ContractNumber = source.ContractNumber;
      target.RetirementCapital = source.RetirementCapital;
      target.ExpirationDateRetirement = source.ExpirationDateRetirement;
      target.ExpirationDateDisability = source.ExpirationDateDisability;
      target.ExpirationDateDeath = source.ExpirationDateDeath;
      target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
      target.DisabilityPensionAccident = source.DisabilityPensionAccident;
      target.DisabilityPensionIllness = source.DisabilityPensionIllness;
      target.DeathCapitalAccident = source.DeathCapitalAccident;
      target.DeathCapitalIllness = source.DeathCapitalIllness;
      // This keeps the read override's illness-then-accident order, so the two lists stay aligned
      // line for line.
      target.DisabilityCapitalIllness = source.DisabilityCapitalIllness;
      target.DisabilityCapitalAccident = source.DisabilityCapitalAccident;
    }
  }
}

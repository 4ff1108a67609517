/*
 * Copies a vested benefits account between entity and business object. The same ten properties are
 * assigned in each direction with no conversion, so balances, dates and rates round trip
 * unchanged.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class VestedBenefitsAccountMapper : Mapper<VestedBenefitsAccount, VestedBenefitsAccountEntity>
  {
    /// <inheritdoc />
    protected override void Perform(VestedBenefitsAccountEntity source, VestedBenefitsAccount target)
    {
      // A null source or target throws ArgumentNullException before the target is touched.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      // LobDetailsId is copied only as a key, and the owning details object is not loaded here.
      target.LobDetailsId = source.LobDetailsId;
      target.Description = source.Description;
      target.AccountNumber = source.AccountNumber;
      target.ReportingDate = source.ReportingDate;
      target.Balance = source.Balance;
      target.ClosureDate = source.ClosureDate;
      target.InterestRate = source.InterestRate;
      // The two payout flags are separate booleans for accident and illness and are copied
      // independently.
      target.HasDisabilityPayoutAccident = source.HasDisabilityPayoutAccident;
      target.HasDisabilityPayoutIllness = source.HasDisabilityPayoutIllness;
    }

    /// <inheritdoc />
    protected override void Perform(VestedBenefitsAccount source, VestedBenefitsAccountEntity target)
    {
      // The same guards run before any entity value changes.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // The write list mirrors the read list, so a new account property needs an assignment in
      // both overrides.
      target.Id = source.Id;
      target.LobDetailsId = source.LobDetailsId;
      target.Description = source.Description;
      target.AccountNumber = source.AccountNumber;
      target.ReportingDate = source.ReportingDate;
      target.Balance = source.Balance;
      target.ClosureDate = source.ClosureDate;
      target.InterestRate = source.InterestRate;
      target.HasDisabilityPayoutAccident = source.HasDisabilityPayoutAccident;
      target.HasDisabilityPayoutIllness = source.HasDisabilityPayoutIllness;
    }
  }
}

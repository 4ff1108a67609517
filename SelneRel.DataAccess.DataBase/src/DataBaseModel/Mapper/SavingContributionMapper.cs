/*
 * Maps a savings contribution between entity and business object. The same six properties are
 * copied in both directions with no conversion, so a round trip returns the values unchanged.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class SavingContributionMapper : Mapper<SavingContribution, SavingContributionEntity>
  {
    /// <inheritdoc />
    protected override void Perform(SavingContributionEntity source, SavingContribution target)
    {
      // Null arguments throw before any property is touched.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      // LobPlanDefinitionId is copied as a plain key, and no plan definition is loaded.
      target.LobPlanDefinitionId = source.LobPlanDefinitionId;
      target.From = source.From;
      target.IsSpecialRateAfterRegularRetirement = source.IsSpecialRateAfterRegularRetirement;
      target.MandatoryPart = source.MandatoryPart;
      target.SupplementaryPart = source.SupplementaryPart;
    }

    /// <inheritdoc />
    protected override void Perform(SavingContribution source, SavingContributionEntity target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // The write direction uses the same property list and order as the read direction, so keep
      // the two in step when adding a column.
      target.Id = source.Id;       
      target.LobPlanDefinitionId = source.LobPlanDefinitionId;
      target.From = source.From;
      target.IsSpecialRateAfterRegularRetirement = source.IsSpecialRateAfterRegularRetirement;
      target.MandatoryPart = source.MandatoryPart;
      target.SupplementaryPart = source.SupplementaryPart;
    }
  }
}

/*
 * Maps third pillar details between entity and business object, copying only Id and ProvisionId in
 * each direction.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class ThirdPillarDetailsMapper : Mapper<ThirdPillarDetails, ThirdPillarDetailsEntity>
  {
    /// <inheritdoc />
    protected override void Perform(ThirdPillarDetailsEntity source, ThirdPillarDetails target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // Only these two values are copied, so any other property on the target keeps the value it
      // had.
      target.Id = source.Id;
      target.ProvisionId = source.ProvisionId;
    }

    /// <inheritdoc />
    protected override void Perform(ThirdPillarDetails source, ThirdPillarDetailsEntity target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // The same two values are copied in reverse, after the same null checks as the read
      // direction.
      target.Id = source.Id;
      target.ProvisionId = source.ProvisionId;
    }
  }
}

/*
 * Maps the version record between entity and business object. The only renaming is the entity's
 * Version against the business object's VersionNumber.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class VersionMapper : Mapper<LorroTia.SelneRel.BusinessObjects.Version, VersionEntity>
  {
    /// <inheritdoc />
    protected override void Perform(VersionEntity source, LorroTia.SelneRel.BusinessObjects.Version target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // Only the number and the update date are copied, so any other property on the target keeps
      // its previous value.
      target.VersionNumber = source.Version;
      target.UpdateDate = source.UpdateDate;
    }

    /// <inheritdoc />
    protected override void Perform(LorroTia.SelneRel.BusinessObjects.Version source, VersionEntity target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // This reverses the read rename by writing VersionNumber into Version.
      target.Version = source.VersionNumber;
      target.UpdateDate = source.UpdateDate;
    }
  }
}

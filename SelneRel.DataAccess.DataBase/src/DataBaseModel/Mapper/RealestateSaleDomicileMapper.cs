/*
 * Copies a sale domicile between its database entity and its business object. There is one Perform
 * override for each direction, and both assign the same five properties, so a round trip keeps
 * them.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class RealestateSaleDomicileMapper : Mapper<RealestateSaleDomicile, RealestateSaleDomicileEntity>
  {
    /// <inheritdoc />
    protected override void Perform(RealestateSaleDomicileEntity source, RealestateSaleDomicile target)
    {
      // Both arguments are checked before any assignment, so a null argument never leaves the
      // target partly filled.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.RealestateSaleTaxPayerId = source.RealestateSaleTaxPayerId;
      target.SaleDate = source.SaleDate;
      target.IsSelfHabitated = source.IsSelfHabitated;
      target.Sequence = source.Sequence;
    }

    /// <inheritdoc />
    protected override void Perform(RealestateSaleDomicile source, RealestateSaleDomicileEntity target)
    {
      // The write direction keeps the same guards and property list, so a property added to one
      // override must also be added to the other.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.RealestateSaleTaxPayerId = source.RealestateSaleTaxPayerId;
      target.SaleDate = source.SaleDate;
      target.IsSelfHabitated = source.IsSelfHabitated;
      target.Sequence = source.Sequence;
    }
  }
}

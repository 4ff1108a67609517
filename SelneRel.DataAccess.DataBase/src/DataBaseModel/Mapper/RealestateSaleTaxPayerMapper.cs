/*
 * Converts a sale tax payer between entity and business object in both directions. The two
 * enum-typed properties become integers on the way to the entity and enums on the way back.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class RealestateSaleTaxPayerMapper : Mapper<RealestateSaleTaxPayer, RealestateSaleTaxPayerEntity>
  {
    /// <inheritdoc />
    protected override void Perform(RealestateSaleTaxPayerEntity source, RealestateSaleTaxPayer target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.Description = source.Description;
      // The cast from int does not check the value, so a stored number with no named
      // AssignedPersonsType member still becomes an enum value.
      target.AssignedPersons = (AssignedPersonsType)source.AssignedPersons;
      // A null DenominationLeading stays null through the nullable cast, and a number becomes the
      // matching DenominationType.
      target.DenominationLeading = (DenominationType?)source.DenominationLeading;
      target.IsLeading = source.IsLeading;
      target.RealestateSaleVariantId = source.RealestateSaleVariantId;
    }

    /// <inheritdoc />
    protected override void Perform(RealestateSaleTaxPayer source, RealestateSaleTaxPayerEntity target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.Description = source.Description;
      // Stores the enum's underlying number, so a member defined as 2 is written as 2 and read
      // back as the same member.
      target.AssignedPersons = (int)source.AssignedPersons;
      target.DenominationLeading = (int?)source.DenominationLeading;
      target.IsLeading = source.IsLeading;
      target.RealestateSaleVariantId = source.RealestateSaleVariantId;
    }
  }
}

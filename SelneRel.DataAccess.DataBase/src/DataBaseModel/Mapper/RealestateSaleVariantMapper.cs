/*
 * Maps a sale variant between entity and business object in both directions. Two enums are stored
 * as integers, and the partnership value has a different property name on each side.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class RealestateSaleVariantMapper : Mapper<RealestateSaleVariant, RealestateSaleVariantEntity>
  {
    /// <inheritdoc />
    protected override void Perform(RealestateSaleVariantEntity source, RealestateSaleVariant target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.Description = source.Description;
      target.IsLegalBody = source.IsLegalBody;
      target.DossierId = source.DossierId;
      target.FamilyId = source.FamilyId;
      // The entity's Partnership feeds RealEstatePartnership here, and the write direction
      // reverses this; null maps to null through the nullable casts.
      target.RealEstatePartnership = (RealEstatePartnershipType?)source.Partnership;
      target.Sequence = source.Sequence;
      // This is cast from int without a range check, so an unnamed number passes through as an
      // enum value.
      target.RealestateTransferTaxPayerType = (RealestateTransferTaxPayerType)source.RealestateTransferTaxPayerType;
    }

    /// <inheritdoc />
    protected override void Perform(RealestateSaleVariant source, RealestateSaleVariantEntity target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.Description = source.Description;
      target.IsLegalBody = source.IsLegalBody;
      target.DossierId = source.DossierId;
      target.FamilyId = source.FamilyId;
      target.Partnership = (int?)source.RealEstatePartnership;
      target.Sequence = source.Sequence;
      // This is written as the enum's underlying number, which the read-direction cast turns back
      // into the same member.
      target.RealestateTransferTaxPayerType = (int)source.RealestateTransferTaxPayerType;
    }
  }
}

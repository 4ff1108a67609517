/*
 * Moves a third pillar account between entity and business object. Two Perform overrides copy the
 * same twelve properties one to one. Neither direction converts or checks values, so amounts,
 * dates and rates arrive exactly as stored or as the caller set them.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class ThirdPillarAccountMapper : Mapper<ThirdPillarAccount, ThirdPillarAccountEntity>
  {
    /// <inheritdoc />
    protected override void Perform(ThirdPillarAccountEntity source, ThirdPillarAccount target)
    {
      // A null source or target throws ArgumentNullException before the target is changed.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      // ThirdPillarDetailsId is copied only as a key, which ties the account to its details row
      // without loading it.
      target.ThirdPillarDetailsId = source.ThirdPillarDetailsId;
      target.Description = source.Description;
      target.IsExisting = source.IsExisting;
      target.ProductTemplateId = source.ProductTemplateId;
      target.ExistingCapital = source.ExistingCapital;
      target.AnnualContribution = source.AnnualContribution;
      target.ReportingDate = source.ReportingDate;
      target.InterestRate = source.InterestRate;
      target.LiquidationDate = source.LiquidationDate;
      target.IsPillar3a = source.IsPillar3a;
      target.ProductDescription = source.ProductDescription;
    }

    /// <inheritdoc />
    protected override void Perform(ThirdPillarAccount source, ThirdPillarAccountEntity target)
    {
      // Both arguments are checked first, so a failed call leaves the entity unchanged.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // The write direction assigns Id through ProductDescription in the same order as the read direction.
      target.Id = source.Id;
      target.ThirdPillarDetailsId = source.ThirdPillarDetailsId;
      target.Description = source.Description;
      target.IsExisting = source.IsExisting;
      target.ProductTemplateId = source.ProductTemplateId;
      target.ExistingCapital = source.ExistingCapital;
      target.AnnualContribution = source.AnnualContribution;
      target.ReportingDate = source.ReportingDate;
      target.InterestRate = source.InterestRate;
      target.LiquidationDate = source.LiquidationDate;
      target.IsPillar3a = source.IsPillar3a;
      // A property added to the entity must be assigned here and in the read override, or that
      // property is not copied in this direction.
      target.ProductDescription = source.ProductDescription;
    }
  }
}

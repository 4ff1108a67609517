/*
 * Copies a sale's taxable values, such as prices, dates, gains and deferrals, between entity and
 * business object. The two Perform overrides assign the same nineteen properties in the same
 * order. Only TransferTaxTariff changes type: it is an integer in the entity and a
 * RealestateSaleTransferTaxTariffType in the business object. Nothing is computed here, so derived
 * amounts such as NetGain are stored and read exactly as given.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  /// <inheritdoc />
  internal class RealestateSaleTaxableValueMapper : Mapper<RealestateSaleTaxableValue, RealestateSaleTaxableValueEntity>
  {
    /// <inheritdoc />
    protected override void Perform(RealestateSaleTaxableValueEntity source, RealestateSaleTaxableValue target)
    {
      // A null source or target throws ArgumentNullException before anything is written.
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      target.Id = source.Id;
      target.AcquisitionAsLumpsum = source.AcquisitionAsLumpsum;
      target.AcquisitionDate = source.AcquisitionDate;
      target.AcquisitionPrice = source.AcquisitionPrice;
      target.DeferredAmount = source.DeferredAmount;
      target.NetGain = source.NetGain;
      target.NotSubjectToSurcharge = source.NotSubjectToSurcharge;
      target.RatedefiningGain = source.RatedefiningGain;
      target.ReplacementPurchaseAmount = source.ReplacementPurchaseAmount;
      target.ReplacementPurchaseDate = source.ReplacementPurchaseDate;
      target.SaleCosts = source.SaleCosts;
      target.SalePrice = source.SalePrice;
      target.NetGainRemaining = source.NetGainRemaining;
      target.TaxableGainRemaining = source.TaxableGainRemaining;
      target.TaxesPayedByBuyer = source.TaxesPayedByBuyer;
      // The int is cast without a range check, so a stored number outside the enum's named members
      // still yields a value.
      target.TransferTaxTariff = (RealestateSaleTransferTaxTariffType)source.TransferTaxTariff;
      target.YearsSelfHabitation = source.YearsSelfHabitation;
      // RealestateSaleDomicileId is copied as a plain key that links the values to their domicile,
      // and no related object is loaded.
      target.RealestateSaleDomicileId = source.RealestateSaleDomicileId;
      target.TransferTaxParticipationSeller = source.TransferTaxParticipationSeller;
    }

    /// <inheritdoc />
    protected override void Perform(RealestateSaleTaxableValue source, RealestateSaleTaxableValueEntity target)
    {
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      if (target == null)
        throw new ArgumentNullException(nameof(target));

      // Id is copied from the business object unchanged, so the entity gets whatever key the
      // caller set, zero included.
      target.Id = source.Id;
      target.AcquisitionAsLumpsum = source.AcquisitionAsLumpsum;
      target.AcquisitionDate = source.AcquisitionDate;
      target.AcquisitionPrice = source.AcquisitionPrice;
      target.DeferredAmount = source.DeferredAmount;
      target.NetGain = source.NetGain;
      target.NotSubjectToSurcharge = source.NotSubjectToSurcharge;
      target.RatedefiningGain = source.RatedefiningGain;
      target.ReplacementPurchaseAmount = source.ReplacementPurchaseAmount;
      target.ReplacementPurchaseDate = source.ReplacementPurchaseDate;
      target.SaleCosts = source.SaleCosts;
      target.SalePrice = source.SalePrice;
      target.NetGainRemaining = source.NetGainRemaining;
      target.TaxableGainRemaining = source.TaxableGainRemaining;
      target.TaxesPayedByBuyer = source.TaxesPayedByBuyer;
      // The tariff is written as its underlying integer, so the read direction's cast restores the
      // same member.
      target.TransferTaxTariff = (int)source.TransferTaxTariff;
      target.YearsSelfHabitation = source.YearsSelfHabitation;
      target.RealestateSaleDomicileId = source.RealestateSaleDomicileId;
      target.TransferTaxParticipationSeller = source.TransferTaxParticipationSeller;
    }
  }
}

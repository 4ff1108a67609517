/*
 * Holds the figures of one property sale: acquisition and sale prices and dates, costs, transfer
 * tax settings, an investment list, a replacement purchase and several gain amounts. The
 * constructor creates Investments empty, so items can be added at once. AcquisitionPrice,
 * TransferTaxParticipationSeller, the gain fields and DeferredAmount are nullable and carry no
 * export attribute. Most exported fields are non-nullable.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for RealestateSaleTaxableValue.
     ///</summary>
     [Serializable]
     public class RealestateSaleTaxableValue : IBusinessObject 
     {
          public RealestateSaleTaxableValue()
          {
               Investments = new Collection<RealestateInvestment>();
          }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }
          
          /// <summary>
          /// Nullable and not exported, while AcquisitionDate is exported; AcquisitionAsLumpsum is
          /// a separate flag.
          /// </summary>
          public decimal? AcquisitionPrice { get; set; }

          [ExportableValue("salePrice")]
          public Decimal SalePrice { get; set; }

          [ExportableValue("acquisitionDate")]
          public DateTime? AcquisitionDate { get; set; }

          [ExportableValue("saleCosts")] 
          public Decimal SaleCosts { get; set; }

          [ExportableValue("notSubjectToSurcharge")]
          public bool NotSubjectToSurcharge { get; set; }

          /// <summary>
          /// Nullable, so null stays distinct from zero years.
          /// </summary>
          [ExportableValue("yearsSelfHabitation")]
          public int? YearsSelfHabitation { get; set; }

          /// <summary>
          /// Not nullable, so an unset tariff reads as the enum's zero value; ExportableEnumKey
          /// names the key for its code.
          /// </summary>
          [ExportableValue("realestateTransferTaxTariff", ExportableEnumKey = "realestateSaleTransferTaxTariffTypeCode")]
          public RealestateSaleTransferTaxTariffType TransferTaxTariff { get; set; }

          public decimal? TransferTaxParticipationSeller { get; set; }
          
          /// <summary>
          /// None of NetGain, NetGainRemaining, TaxableGainRemaining or RatedefiningGain is set or
          /// exported by this class.
          /// </summary>
          public decimal? NetGain { get; set; }
          
          public decimal? NetGainRemaining { get; set; }
          
          public decimal? TaxableGainRemaining { get; set; }
          
          public decimal? RatedefiningGain { get; set; }
          
          /// <summary>
          /// Created empty by the constructor; each RealestateInvestment points back here through
          /// RealestateSaleTaxableValueId.
          /// </summary>
          [ExportableChildList("investments", "investment")]
          public Collection<RealestateInvestment> Investments { get; set; }

          [ExportableValue("acquisitionAsLumpsum")]
          public bool AcquisitionAsLumpsum { get; set; }

          public decimal? DeferredAmount { get; set; }

          /// <summary>
          /// The date is nullable but ReplacementPurchaseAmount is not, so an amount of 0 can stand
          /// beside a null date.
          /// </summary>
          [ExportableValue("replacementPurchaseDate")]
          public DateTime? ReplacementPurchaseDate { get; set; }

          [ExportableValue("replacementPurchaseAmount")]
          public Decimal ReplacementPurchaseAmount { get; set; }

          [ExportableValue("taxesPayedByBuyer")]
          public bool TaxesPayedByBuyer { get; set; }

          /// <summary>
          /// Foreign key back to the sale domicile that holds this object in its TaxableValue
          /// property.
          /// </summary>
          public int RealestateSaleDomicileId { get; set; }
     }
}

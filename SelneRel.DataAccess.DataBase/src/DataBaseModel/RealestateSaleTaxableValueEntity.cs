/*
 * Row shape for the RealestateSaleTaxableValues table: the prices, dates, costs and gain figures
 * of a real-estate sale. It hangs off a RealestateSaleDomicileEntity by the same key that
 * RealestateSaleDomicileDataEntity uses.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("RealestateSaleTaxableValues")]
    public class RealestateSaleTaxableValueEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Acquisition price and date are nullable, while sale price and sale costs are required,
        /// so an unknown purchase is stored as null rather than 0.
        /// </summary>
        public decimal? AcquisitionPrice { get; set; }

        public decimal SalePrice { get; set; }

        public DateTime? AcquisitionDate { get; set; }

        public decimal SaleCosts { get; set; }

        public bool NotSubjectToSurcharge { get; set; }

        public int? YearsSelfHabitation { get; set; }

        public int TransferTaxTariff { get; set; }


        public decimal? NetGain { get; set; }

        public decimal? NetGainRemaining { get; set; }

        public decimal? TaxableGainRemaining { get; set; }

        public decimal? RatedefiningGain { get; set; }

        public bool AcquisitionAsLumpsum { get; set; }

        public decimal? DeferredAmount { get; set; }

        /// <summary>
        /// The replacement purchase date is nullable but its amount is not, so a row can hold a
        /// null date next to an amount of 0.
        /// </summary>
        public DateTime? ReplacementPurchaseDate { get; set; }

        public decimal ReplacementPurchaseAmount { get; set; }

        public bool TaxesPayedByBuyer { get; set; }

        public decimal? TransferTaxParticipationSeller { get; set; }

        public int RealestateSaleDomicileId { get; set; }

        public virtual RealestateSaleDomicileEntity RealestateSaleDomicile { get; set; }
    }
}

using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the taxable values
    /// </summary>
    /// <value>
    /// The taxable values.
    /// </value>
    [Serializable]
    public class ProfitCapitalTaxableValue : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the profit capital domicile id.
        /// </summary>
        /// <value>
        /// The profit capital domicile id.
        /// </value>
        public int ProfitCapitalDomicileId { get; set; }

        /// <summary>
        /// Gets or sets the taxable profit federation.
        /// </summary>
        /// <value>
        /// The taxable profit federation.
        /// </value>
        public decimal? TaxableProfitFederation { get; set; }

        /// <summary>
        /// Gets or sets the taxable profit canton.
        /// </summary>
        /// <value>
        /// The taxable profit canton.
        /// </value>
        public decimal? TaxableProfitCanton { get; set; }

        /// <summary>
        /// Gets or sets the capital taxable.
        /// </summary>
        /// <value>
        /// The capital taxable.
        /// </value>
        public decimal? CapitalTaxable { get; set; }

        /// <summary>
        /// Gets or sets the taxable profit canton regular.
        /// </summary>
        /// <value>
        /// The taxable profit canton regular rate.
        /// </value>
        public decimal? TaxableProfitCantonRegular { get; set; }

        /// <summary>
        /// Gets or sets the taxable profit special rate canton.
        /// </summary>
        /// <value>
        /// The taxable profit special rate canton.
        /// </value>
        public decimal? TaxableProfitSpecialRateCanton { get; set; }

        /// <summary>
        /// Gets or sets the ratedef profit canton.
        /// </summary>
        /// <value>
        /// The ratedef profit canton.
        /// </value>
        public decimal? RatedefProfitCanton { get; set; }

        /// <summary>
        /// Gets or sets the ratedef profit federation.
        /// </summary>
        /// <value>
        /// The ratedef profit federation.
        /// </value>
        public decimal? RatedefProfitFederation { get; set; }

        /// <summary>
        /// Gets or sets the ratedef capital.
        /// </summary>
        /// <value>
        /// The ratedef capital.
        /// </value>
        public decimal? RatedefCapital { get; set; }

        /// <summary>
        /// Gets or sets the ratedef profit canton regular.
        /// </summary>
        /// <value>
        /// The ratedef profit canton regular rate.
        /// </value>
        public decimal? RatedefProfitCantonRegular { get; set; }

        /// <summary>
        /// Gets or sets the proportional capital.
        /// </summary>
        /// <value>
        /// The proportional capital.
        /// </value>
        [ExportableValue("proportionalCapital")]
        public decimal ProportionalCapital { get; set; }

        /// <summary>
        /// Gets or sets the dividend next year.
        /// </summary>
        /// <value>
        /// The dividend next year.
        /// </value>
        public decimal? DividendNextYear { get; set; }

        /// <summary>
        /// Gets or sets the real estates value.
        /// </summary>
        /// <value>
        /// The real estates value.
        /// </value>
        [ExportableValue("realEstatesValue")]
        public decimal RealEstatesValue { get; set; }

        /// <summary>
        /// Gets or sets the participation rate canton.
        /// </summary>
        /// <value>
        /// The participation rate canton.
        /// </value>
        public decimal? ParticipationRateCanton { get; set; }

        /// <summary>
        /// Gets or sets the participation rate federation.
        /// </summary>
        /// <value>
        /// The participation rate federation.
        /// </value>
        public decimal? ParticipationRateFederation { get; set; }

        /// <summary>
        /// Gets or sets the participation rate capital.
        /// </summary>
        /// <value>
        /// The participation rate capital.
        /// </value>
        public decimal? ParticipationRateCapital { get; set; }
    }
}

using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the Pension part of block A of the Oasi Berechnungsbogen.
    /// </summary>
    /// <value>
    /// The pension.
    /// </value>
    [Serializable]
    public class OasiNonGainfulPension : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the non-gainful calculation id.
        /// </summary>
        /// <value>
        /// The non-gainful calculation id.
        /// </value>
        public int OasiNonGainfulId { get; set; }

        /// <summary>
        /// Gets or sets the pensions.
        /// </summary>
        /// <value>
        /// The pensions.
        /// </value>
        public decimal Pensions { get; set; }

        /// <summary>
        /// Gets or sets the alimonies.
        /// </summary>
        /// <value>
        /// The alimonies.
        /// </value>
        public decimal Alimonies { get; set; }

        /// <summary>
        /// Gets or sets the pensions dependent children.
        /// </summary>
        /// <value>
        /// The pensions dependent children.
        /// </value>
        public decimal PensionsDependentChildren { get; set; }

        /// <summary>
        /// Gets or sets the daily allowances sichness accident.
        /// </summary>
        /// <value>
        /// The daily allowances sichness accident.
        /// </value>
        public decimal DailyAllowancesSichnessAccident { get; set; }

        /// <summary>
        /// Gets or sets the scholarships.
        /// </summary>
        /// <value>
        /// The scholarships.
        /// </value>
        public decimal Scholarships { get; set; }

        /// <summary>
        /// Gets or sets the rent value appt free of charge.
        /// </summary>
        /// <value>
        /// The rent value appt free of charge.
        /// </value>
        public decimal RentValueApptFreeOfCharge { get; set; }

        /// <summary>
        /// Gets or sets the regular allocation.
        /// </summary>
        /// <value>
        /// The regular allocation.
        /// </value>
        public decimal RegularAllocation { get; set; }

        /// <summary>
        /// Gets or sets the stop gap annuity.
        /// </summary>
        /// <value>
        /// The stop gap annuity.
        /// </value>
        public decimal StopGapAnnuity { get; set; }

        /// <summary>
        /// Gets or sets the unemployment benefits.
        /// </summary>
        /// <value>
        /// The unemployment benefits.
        /// </value>
        public decimal UnemploymentBenefits { get; set; }

        /// <summary>
        /// Gets or sets the business income outside ch.
        /// </summary>
        /// <value>
        /// The business income outside ch.
        /// </value>
        public decimal BusinessIncomeOutsideCh { get; set; }

        /// <summary>
        /// Gets or sets the nullable<decimal> total.
        /// </summary>
        /// <value>
        /// The nullable<decimal> total.
        /// </value>
        public decimal? Total { get; set; }
    }
}

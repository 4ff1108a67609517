using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the details.
    /// </summary>
    /// <value>
    /// The details.
    /// </value>
    [Serializable]
    public class ProfitCapitalDetail : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the ProfitCapitalDetail class.
        /// </summary>
        public ProfitCapitalDetail()
        {
            LossesCarriedForward = new Collection<LossCarriedForward>();
        }

        /// <summary>
        /// Gets or sets the profit federation.
        /// </summary>
        /// <value>
        /// The profit federation.
        /// </value>
        [ExportableValue("profitFederation")]
        public decimal ProfitFederation { get; set; }

        /// <summary>
        /// Gets or sets the profit canton.
        /// </summary>
        /// <value>
        /// The profit canton.
        /// </value>
        [ExportableValue("profitCanton")]
        public decimal ProfitCanton { get; set; }

        /// <summary>
        /// Gets or sets the capital.
        /// </summary>
        /// <value>
        /// The capital.
        /// </value>
        [ExportableValue("capital")]
        public decimal Capital { get; set; }

        /// <summary>
        /// Gets or sets the profit special rate canton.
        /// </summary>
        /// <value>
        /// The profit special rate canton.
        /// </value>
        [ExportableValue("profitSpecialRateCanton")]
        public decimal ProfitSpecialRateCanton { get; set; }

        /// <summary>
        /// Gets or sets the profit realestates federation.
        /// </summary>
        /// <value>
        /// The profit realestates federation.
        /// </value>
        [ExportableValue("profitRealestatesFederation")]
        public decimal ProfitRealestatesFederation { get; set; }

        /// <summary>
        /// Gets or sets the profit realestates canton.
        /// </summary>
        /// <value>
        /// The profit realestates canton.
        /// </value>
        [ExportableValue("profitRealestatesCanton")]
        public decimal ProfitRealestatesCanton { get; set; }

        /// <summary>
        /// Gets or sets the capital realestates.
        /// </summary>
        /// <value>
        /// The capital realestates.
        /// </value>
        [ExportableValue("capitalRealestates")]
        public decimal CapitalRealestates { get; set; }

        /// <summary>
        /// Gets or sets the net participation federation.
        /// </summary>
        /// <value>
        /// The net participation federation.
        /// </value>
        [ExportableValue("netParticipationFederation")]
        public decimal NetParticipationFederation { get; set; }

        /// <summary>
        /// Gets or sets the net participation canton.
        /// </summary>
        /// <value>
        /// The net participation canton.
        /// </value>
        [ExportableValue("netParticipationCanton")]
        public decimal NetParticipationCanton { get; set; }

        /// <summary>
        /// Gets or sets the net participation capital.
        /// </summary>
        /// <value>
        /// The net participation capital.
        /// </value>
        [ExportableValue("netParticipationCapital")]
        public decimal NetParticipationCapital { get; set; }

        /// <summary>
        /// Gets or sets the capital paid in.
        /// </summary>
        /// <value>
        /// The capital paid in.
        /// </value>
        [ExportableValue("capitalPaidIn")]
        public decimal CapitalPaidIn { get; set; }

        /// <summary>
        /// Gets or sets the losses carried forward.
        /// </summary>
        /// <value>
        /// The losses carried forward.
        /// </value>
        [ExportableChildList("lossesCarrieadForward", "lossCarrieadForward")]
        public Collection<LossCarriedForward> LossesCarriedForward { get; set; }

        /// <summary>
        /// Gets or sets the additions federation.
        /// </summary>
        /// <value>
        /// The additions federation.
        /// </value>
        [ExportableValue("additionsFederation")]
        public decimal AdditionsFederation { get; set; }

        /// <summary>
        /// Gets or sets the additions canton.
        /// </summary>
        /// <value>
        /// The additions canton.
        /// </value>
        [ExportableValue("additionsCanton")]
        public decimal AdditionsCanton { get; set; }

        /// <summary>
        /// Gets or sets the deductions federation.
        /// </summary>
        /// <value>
        /// The deductions federation.
        /// </value>
        [ExportableValue("deductionsFederation")]
        public decimal DeductionsFederation { get; set; }

        /// <summary>
        /// Gets or sets the deductions canton.
        /// </summary>
        /// <value>
        /// The deductions canton.
        /// </value>
        [ExportableValue("deductionsCanton")]
        public decimal DeductionsCanton { get; set; }

        /// <summary>
        /// Gets or sets the taxed hidden reserves.
        /// </summary>
        /// <value>
        /// The taxed hidden reserves.
        /// </value>
        [ExportableValue("taxedHiddenReserves")]
        public decimal TaxedHiddenReserves { get; set; }

        /// <summary>
        /// Gets or sets the owners equity hidden.
        /// </summary>
        /// <value>
        /// The owners equity hidden.
        /// </value>
        [ExportableValue("ownersEquityHidden")]
        public decimal OwnersEquityHidden { get; set; }

        /// <summary>
        /// Gets or sets the profit appropriation.
        /// </summary>
        /// <value>
        /// The profit appropriation.
        /// </value>
        [ExportableValue("profitAppropriation")]
        public decimal ProfitAppropriation { get; set; }

        /// <summary>
        /// Gets or sets the profit appropriation current year.
        /// </summary>
        /// <value>
        /// The profit appropriation current year.
        /// </value>
        [ExportableValue("profitAppropriationCurrentYear")]
        public decimal ProfitAppropriationCurrentYear { get; set; }

        /// <summary>
        /// Gets or sets the booked taxes federation.
        /// </summary>
        /// <value>
        /// The booked taxes federation.
        /// </value>
        [ExportableValue("bookedTaxesFederation")]
        public decimal BookedTaxesFederation { get; set; }

        /// <summary>
        /// Gets or sets the booked taxes canton.
        /// </summary>
        /// <value>
        /// The booked taxes canton.
        /// </value>
        [ExportableValue("bookedTaxesCanton")]
        public decimal BookedTaxesCanton { get; set; }

        /// <summary>
        /// Gets or sets the tax provisions federation.
        /// </summary>
        /// <value>
        /// The tax provisions federation.
        /// </value>
        public decimal? TaxProvisionsFederation { get; set; }

        /// <summary>
        /// Gets or sets the tax provisions canton.
        /// </summary>
        /// <value>
        /// The tax provisions canton.
        /// </value>
        public decimal? TaxProvisionsCanton { get; set; }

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
        /// Gets or sets the loss carried forward canton total.
        /// </summary>
        /// <value>
        /// The loss carried forward canton total.
        /// </value>
        public decimal? LossCarriedForwardCantonTotal { get; set; }

	    /// <summary>
	    /// Gets or sets the loss carried forward total federation.
	    /// </summary>
	    /// <value>
	    /// The loss carried forward total federation.
	    /// </value>
	    public decimal? LossCarriedForwardTotalFederation { get; set; }
	}
}

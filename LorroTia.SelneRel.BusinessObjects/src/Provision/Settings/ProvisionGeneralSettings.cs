using System;
using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Settings
{
    /// <summary>
	/// General settings for calculation of provision
	/// </summary>
    [Serializable]
    public class ProvisionGeneralSettings : IBusinessObject

	{
		#region IBusinessObject Members

		/// <summary>
		/// Unique Id
		/// </summary>
		[ExportableValuePrimaryKey]
		public int Id  { get; set;}

		#endregion

		/// <summary>
		/// Id of parent ProvisionVariant
		/// </summary>
		public int ProvisionVariantId { get; set; }
		
		/// <summary>
		/// Interest Rate for the calculation (in percents)
		/// </summary>
		[ExportableValue("interestOnCapitalRate")]
		public decimal InterestOnCapitalRate { get; set; }

		/// <summary>
		/// Inflation rate for the calculation (in percents)
		/// </summary>
		[ExportableValue("inflationRate")]
		public decimal InflationRate { get; set; }

		/// <summary>
		/// Assets Supplied?
		/// </summary>
		[ExportableValue("withAssets")]
		public bool WithAssets { get; set; }
		
		/// <summary>
		/// Offers Supplied?
		/// </summary>
		[ExportableValue("withOffers")]
		public bool WithOffers { get; set; }
		
		/// <summary>
		/// Spouse Benefits?
		/// </summary>
		[ExportableValue("withSpouseBenefits")]
		public bool WithSpouseBenefits { get; set; }
		
		/// <summary>
		/// Use regular benefits of partner?
		/// </summary>
		[ExportableValue("usePartnerRegularBenefits")]
		public bool UsePartnerRegularBenefits { get; set; }
		
		/// <summary>
		/// ShortTermDisability?
		/// </summary>
		[ExportableValue("withShortTermDisability")]
		public bool WithShortTermDisability { get; set; }
		
		/// <summary>
		/// Income Supplied?
		/// </summary>
		[ExportableValue("withIncome")]
		public bool WithIncome { get; set; }

        /// <summary>
        /// Determines if taxes are inclusive or exclusive throughout the calculation
        /// </summary>
        [ExportableValue("inclusiveTaxes")]
        public bool InclusiveTaxes { get; set; }

		/// <summary>
		/// Determins if Retirement Capital of third pillar or pillar 2A is used for calculations
		/// </summary>
		[ExportableValue("useCapitalAsPension")]
		public bool UseCapitalAsPension { get; set; }
		
		/// <summary>
		/// Type of the calculation method to calculate the retirement needs
		/// project until certain age or retirement account liquidation age
		/// </summary>
		[ExportableValue("gapCalculationRetirementType", ExportableEnumKey = "gapCalculationRetirementTypeCode")]
		public GapCalculationTypeRetirement GapCalculationTypeRetirement { get; set; }
		
		/// <summary>
		/// User-specified age usefull when calculation type equals SpecificAge
		/// </summary>
		[ExportableValue("gapCalculationRetirementUntilAge")]
		public int? GapCalculationRetirementUntilAge { get; set; }
		
		/// <summary>
		/// determins if the gap analysis should be done including interest
		/// </summary>
		[ExportableValue("withIntrest")]
		public bool WithIntrest { get; set; }
	}
}

using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Settings
{
    /// <summary>
	/// Personal settings for calculation of provision
	/// </summary>
    [Serializable]
    public class ProvisionPersonalSettings : IBusinessObject

	{
		#region IBusinessObject Members

		/// <summary>
		/// Unique Id
		/// </summary>
		[ExportableValuePrimaryKey]
		public int Id  { get; set;}

		#endregion
		
		/// <summary>
		/// Id of parent Provision
		/// </summary>
		public int ProvisionId { get; set; }

		/// <summary>
		/// Retirement age when the type is GapCalculationType.SpecificAge
		/// </summary>
		public int? RetirementAge { get; set; }

		/// <summary>
        /// Replacement rate of the retirement need (in percents)
		/// </summary>
		[ExportableValue("retirementNeedsRate")]
		public decimal RetirementNeedsRate { get; set; }
		
		/// <summary>
		/// The determined need due to retirement
		/// </summary>
		[ExportableValue("needRetirement")]
		public decimal? NeedRetirement { get; set; }
		
		/// <summary>
		/// Replacement rate of the disability need (in percents)
		/// </summary>
		[ExportableValue("disabilityNeedsRate")]
		public decimal DisabilityNeedsRate { get; set;}
		
		/// <summary>
		/// Replacement rate of the short term disability need (in percents)
		/// </summary>
		[ExportableValue("disabilityShortTermNeedsRate")]
		public decimal DisabilityShortTermNeedsRate { get; set; }
		
		/// <summary>
		/// The determined need due to disability
		/// </summary>
		[ExportableValue("needDisability")]
		public decimal? NeedDisability { get; set; }
		
		/// <summary>
		/// The determined need due to short term disability
		/// </summary>
		[ExportableValue("needDisabilityShortTerm")]
		public decimal? NeedDisabilityShortTerm { get; set; }

		/// <summary>
		/// Replacement rate of the death need (in percents)
		/// </summary>
		[ExportableValue("deathNeedsRate")]
		public decimal DeathNeedsRate { get; set; }

		/// <summary>
		/// The determined need due to death
		/// </summary>
		[ExportableValue("needDeath")]
		public decimal? NeedDeath { get; set; }

		/// <summary>
		/// Type of the calculation method in the case of disability
		/// project until certain age, or specific retirement age
		/// </summary>
		[ExportableValue("gapCalculationDisabilityType", ExportableEnumKey = "gapCalculationDisabilityTypeCode")]
		public GapCalculationTypeDisability GapCalculationTypeDisability { get; set; }
		
		/// <summary>
		/// User-specified age usefull when calculation type equals SpecificAge
		/// </summary>
		[ExportableValue("gapCalculationDisabilityUntilAge")]
		public int? GapCalculationDisabilityUntilAge { get; set; }
		
		/// <summary>
		/// Type of the calculation method in the case of death:
		/// project until certain age (spouses age counts), or death of household
		/// </summary>
		[ExportableValue("gapCalculationDeathType", ExportableEnumKey = "gapCalculationDeathTypeCode")]
		public GapCalculationTypeDeath GapCalculationTypeDeath { get; set; }

		/// <summary>
		/// User-specified age usefull when calculation type equals SpecificAge for spouse 
		/// </summary>
		[ExportableValue("gapCalculationDeathUntilAgeSpouse")]
		public int? GapCalculationDeathUntilAgeSpouse { get; set; }
	}
}

using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar
{
    /// <summary>
	/// Third Pillar Policy
	/// </summary>
    [Serializable]
    public class ThirdPillarPolicy : IBusinessObject
	{
		#region IBusinessObject Members

		/// <summary>
		/// Unique Id
		/// </summary>
		[ExportableValuePrimaryKey]
		public int Id  { get; set;}

		#endregion

		/// <summary>
		/// Unique id of parent ThirdPillarDetails
		/// </summary>
		public int ThirdPillarDetailsId { get; set; }	
		
		/// <summary>
		/// Description of the policy
		/// </summary>
		[ExportableValue("description")]
		public string Description { get; set; }

		/// <summary>
		/// Does the policy exists?
		/// </summary>
		[ExportableValue("isExisting")]
		public bool IsExisting { get; set; }
		
		/// <summary>
		/// Is policy referenced in 3 pillar a?
		/// </summary>
		[ExportableValue("isPillar3a")]
		public bool IsPillar3a { get; set; }

		/// <summary>
		/// Current surrender value of bound life insurance policy
		/// </summary>
		[ExportableValue("surrenderValue")]
		public decimal? SurrenderValue { get; set; }

		/// <summary>
		/// Annualy paid premium amount
		/// </summary>
		[ExportableValue("annualPremium")]
		public decimal? AnnualPremium { get; set; }
		
		/// <summary>
		/// Is the premium waiver?
		/// </summary>
		[ExportableValue("premiumWaiver")]
		public bool PremiumWaiver { get; set; }
		
		/// <summary>
		/// singlePremium of insurance policy is needed for liquidation of third pillar
		/// </summary>
		[ExportableValue("singlePremium")]
		public decimal? SinglePremium { get; set; }

		/// <summary>
		/// Choosen from the third pillat legislation
		/// </summary>
		[ExportableValue("productTemplateId")]
		public Guid? ProductTemplateId { get; set; }

		/// <summary>
		/// Description of the used ProductTemplate
		/// </summary>
		[ExportableValue("productDescription")]
		public string ProductDescription { get; set; }

		/// <summary>
		/// Expiration date of the third pillar policy
		/// </summary>
		[ExportableValue("expirationDate")]
		public DateTime? ExpirationDate { get; set; }

		/// <summary>
		/// Guaranteed retirement capital of third pillar policy
		/// </summary>
		[ExportableValue("retirementCapitalGuaranteed")]
		public decimal? RetirementCapitalGuaranteed { get; set; }
		
		/// <summary>
		/// Surplus retirement capital of third pillar policy
		/// </summary>
		[ExportableValue("retirementCapitalSurplus")]
		public decimal? RetirementCapitalSurplus { get; set; }
		
		/// <summary>
		/// Guaranteed retirement pension of third pillar policy
		/// </summary>
		[ExportableValue("retirementPensionGuaranteed")]
		public decimal? RetirementPensionGuaranteed { get; set; }
		
		/// <summary>
		/// Surplus retirement pension of third pillar policy
		/// </summary>
		[ExportableValue("retirementPensionSurplus")]
		public decimal? RetirementPensionSurplus { get; set; }
		
		/// <summary>
		/// Daily Allowance VUD Days
		/// </summary>
		[ExportableValue("dailyAllowanceWaitingPeriodInDays")]
		public int? DailyAllowanceWaitingPeriodInDays { get; set; }

		/// <summary>
		/// Daily Allowance VUD Amount accident
		/// </summary>
		[ExportableValue("dailyAllowanceYearlyAmountAccident")]
		public decimal? DailyAllowanceYearlyAmountAccident { get; set; }
		
		/// <summary>
		/// Daily Allowance VUD Amount illness
		/// </summary>
		[ExportableValue("dailyAllowanceYearlyAmountIllness")]
		public decimal? DailyAllowanceYearlyAmountIllness { get; set; }
		
		/// <summary>
		/// Daily Allowance VUD Expiration date
		/// </summary>
		[ExportableValue("dailyAllowanceExpirationDate")]
		public DateTime? DailyAllowanceExpirationDate { get; set; }
		
		/// <summary>
		/// Daily Allowance VUD Duration in days
		/// </summary>
		[ExportableValue("dailyAllowanceDurationInDays")]
		public int? DailyAllowanceDurationInDays { get; set; }

		/// <summary>
		/// Disability Capital VUD Days
		/// </summary>
		[ExportableValue("disabilityCapitalWaitingPeriodInDays")]
		public int? DisabilityCapitalWaitingPeriodInDays { get; set; }
		
		/// <summary>
		/// Disability Capital VUD Amount accident
		/// </summary>
		[ExportableValue("disabilityCapitalYearlyAmountAccident")]
		public decimal? DisabilityCapitalYearlyAmountAccident { get; set; }
		
		/// <summary>
		/// Disability Capital VUD Amount illness
		/// </summary>
		[ExportableValue("disabilityCapitalYearlyAmountIllness")]
		public decimal? DisabilityCapitalYearlyAmountIllness { get; set; }
		
		/// <summary>
		/// Disability Capital VUD Expiration date
		/// </summary>
		[ExportableValue("disabilityCapitalExpirationDate")]
		public DateTime? DisabilityCapitalExpirationDate { get; set; }
		
		/// <summary>
		/// Disability Pension VUD Days
		/// </summary>
		[ExportableValue("disabilityPensionWaitingPeriodInDays")]
		public int? DisabilityPensionWaitingPeriodInDays { get; set; }
		
		/// <summary>
		/// Disability Pension VUD Amount accident
		/// </summary>
		[ExportableValue("disabilityPensionYearlyAmountAccident")]
		public decimal? DisabilityPensionYearlyAmountAccident { get; set; }
		
		/// <summary>
		/// Disability Pension VUD Amount illness
		/// </summary>
		[ExportableValue("disabilityPensionYearlyAmountIllness")]
		public decimal? DisabilityPensionYearlyAmountIllness { get; set; }
		
		/// <summary>
		/// Disability Pension VUD Expirationdate
		/// </summary>
		[ExportableValue("disabilityPensionExpirationDate")]
		public DateTime? DisabilityPensionExpirationDate { get; set; }
		
		/// <summary>
		/// Disability Pension VUD Index
		/// </summary>
		[ExportableValue("disabilityPensionIndex")]
		public decimal? DisabilityPensionIndex { get; set; }
		
		/// <summary>
		/// Death Capital Amount accident
		/// </summary>
		[ExportableValue("deathCapitalAccident")]
		public decimal? DeathCapitalAccident { get; set; }
		
		/// <summary>
		/// Death Capital Amount illness
		/// </summary>
		[ExportableValue("deathCapitalIllness")]
		public decimal? DeathCapitalIllness { get; set; }
		
		/// <summary>
		/// Death Capital Expiration Date
		/// </summary>
		[ExportableValue("deathCapitalExpirationDate")]
		public DateTime? DeathCapitalExpirationDate { get; set; }
		
		/// <summary>
		/// Survivor Pension Amount accident
		/// </summary>
		[ExportableValue("survivorPensionAccident")]
		public decimal? SurvivorPensionAccident { get; set; }
		
		/// <summary>
		/// Survivor Pension Amount illness
		/// </summary>
		[ExportableValue("survivorPensionIllness")]
		public decimal? SurvivorPensionIllness { get; set; }
		
		/// <summary>
		/// Survivor Pension Amount Expiration date
		/// </summary>
		[ExportableValue("survivorPensionExpirationDate")]
		public DateTime? SurvivorPensionExpirationDate { get; set; }
	}
}

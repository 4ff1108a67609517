using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar
{
    /// <summary>
	/// Third Pillar Account
	/// </summary>
    [Serializable]
    public class ThirdPillarAccount : IBusinessObject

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
		/// Description of the account
		/// </summary>
		[ExportableValue("description")]
		public string Description { get; set; }

		/// <summary>
		/// Does the account exists?
		/// </summary>
		[ExportableValue("isExisting")]
		public bool IsExisting { get; set; }
		
		/// <summary>
		/// Is account referenced in 3 pillar a?
		/// </summary>
		[ExportableValue("isPillar3a")]
		public bool IsPillar3a { get; set; }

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
		/// Current capital of bound 3rd pillar account
		/// </summary>
		[ExportableValue("existingCapital")]
		public decimal ExistingCapital { get; set; }

		/// <summary>
		/// Annualy paid contribution amount
		/// </summary>
		[ExportableValue("annualContribution")]
		public decimal AnnualContribution { get; set; }

        /// <summary>
        /// Third pillar reporting date
        /// </summary>
        public DateTime? ReportingDate { get; set; }

		/// <summary>
		/// Interest Rate of third pillar account
		/// </summary>
		[ExportableValue("interestRate")]
		public decimal InterestRate { get; set; }

        /// <summary>
        /// Date when third pillar will be liquidated
        /// </summary>
        [ExportableValue("liquidationDate")]
        public DateTime? LiquidationDate { get; set; }
	}
}

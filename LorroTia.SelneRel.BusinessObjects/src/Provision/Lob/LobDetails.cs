using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
    /// <summary>
	/// BusinessObject for the Lob Details for a variant of the Provision calculation module.
	/// Used as input for the Provision calculation.
	/// </summary>
	[Serializable]
	public class LobDetails : IBusinessObject
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
		public LobDetails()
		{
			// All four child lists are created empty so that the export of the child lists and the
			// calculation input can enumerate them without a null check. The totals
			// VestedBenefits, ExistingCapitalThirdPillar and PurchaseCorrection are not set here
			// and stay null until they are assigned.
			LobPlans = new Collection<LobPlan>();
            VestedBenefitsAccounts = new Collection<VestedBenefitsAccount>();
            VestedBenefitsPolicies = new Collection<VestedBenefitsPolicy>();
            // Bridging pensions start as an empty list like the other collections. A plan without
            // bridging pensions has an empty collection, not null, unless a setter replaces it.
            BridgingPensions = new Collection<BridgingPension>();
		}

		#region IBusinessObject Members

		/// <summary>
		/// Unique Id
		/// </summary>
		[ExportableValuePrimaryKey]
		public int Id  { get; set;}
		
		#endregion

		/// <summary>
		/// Id of parent provision
		/// </summary>
		public int ProvisionId { get; set; }

		///<summary>
		///List of LOB plans
		///</summary>
		[ExportableChildList("lobPlans", "lobPlan")]
		public Collection<LobPlan> LobPlans { get; set; }
		
		/// <summary>
		/// List of vested benefits accounts
		/// </summary>
		[ExportableChildList("vestedBenefitsAccounts", "vestedBenefitsAccount")]
		public Collection<VestedBenefitsAccount> VestedBenefitsAccounts { get; set; }
		
		/// <summary>
		/// List of vested benefits policies
		/// </summary>
		[ExportableChildList("vestedBenefitsPolicies", "vestedBenefitsPolicy")]
		public Collection<VestedBenefitsPolicy> VestedBenefitsPolicies { get; set; }

        /// <summary>
        /// List of bridging pensions
        /// </summary>
        [ExportableChildList("bridgingPensions", "bridgingPension")]
        public Collection<BridgingPension> BridgingPensions { get; set; }


        /// <summary>
        /// Summ of all vested benefits (<see cref="LobPlan.AssumedVestedBenefits"/>)
        /// </summary>
        public decimal? VestedBenefits { get; set; }
		
		/// <summary>
		/// Existing third pillar capital
		/// </summary>
		public decimal? ExistingCapitalThirdPillar { get; set; }

        /// <summary>
        /// Determines if retirement capital must be corrected by purchase amount
        /// This is calculated after the fact if <see cref="LobPlan.RetirementCapitalPurchaseAtRetirement"/>
        /// is set to true. Corrected amount will then be stored in this property
        /// </summary>
        [ExportableValue("purchaseCorrection")]
        public decimal? PurchaseCorrection { get; set; }
	}
}

using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar
{
	/// <summary>
	/// Third Pillar Details of provision
	/// </summary>
    [Serializable]
    public class ThirdPillarDetails : IBusinessObject
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ThirdPillarDetails()
		{
			// Both collections are created here so that callers and the export can iterate or add
			// without a null check. A fresh instance has empty lists, never null ones, until a
			// setter assigns null.
			ThirdPillarAccounts = new Collection<ThirdPillarAccount>();
			ThirdPillarPolicies = new Collection<ThirdPillarPolicy>();	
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

		/// <summary>
		/// List of third pillar policies
		/// </summary>
		[ExportableChildList("thirdPillarPolicies", "thirdPillarPolicy")]
		public Collection<ThirdPillarPolicy> ThirdPillarPolicies { get; set; }
		
		/// <summary>
		/// List of third pillar accounts
		/// </summary>
		[ExportableChildList("thirdPillarAccounts", "thirdPillarAccount")]
		public Collection<ThirdPillarAccount> ThirdPillarAccounts { get; set; }
		
	}
}

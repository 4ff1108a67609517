using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

namespace LorroTia.SelneRel.BusinessObjects.Provision
{
    /// <summary>
	/// BusinessObject for a Variant of the Provision calculation module
	/// </summary>
    [Serializable]
    public class ProvisionVariant : IBusinessObject
	{
		#region constructors
		/// <summary>
		/// Default constructor, sets property to default
		/// </summary>
		public ProvisionVariant()
		{
			// Only DomicileData is created here. Family, both provisions and GeneralSettings start
			// as null, so code that reads a fresh variant must check them before use.
			// ProvisionSecond can stay null when only one provision exists.
			DomicileData = new DomicileData();
		}
		#endregion

        #region IBusinessObject Members

        /// <summary>
		/// Unique Id
		/// </summary>
		[ExportableValuePrimaryKey]
		public int Id { get; set; }

        #endregion

        /// <summary>
		/// Id of family
		/// </summary>
		public int? FamilyId { get; set; }

		/// <summary>
		/// Id of Dossier
		/// </summary>
		public int DossierId { get; set; }

		/// <summary>
		/// Family
		/// </summary>
		[ExportableChildObject("family")]
		public Family Family { get; set; }

		/// <summary>
		/// Determines if variant uses light-data input (possibly not all necessary information is available)
		/// </summary>
		[ExportableValue("isLightVersion")]
		public bool IsLightVersion { get; set; }

		/// <summary>
		/// Variant Description
		/// </summary>
		[ExportableValue("description")]
		public string Description { get; set; }

		/// <summary>
		/// Date of Analysis
		/// </summary>
		[ExportableValue("dateOfAnalysis")]
		public DateTime DateOfAnalysis { get; set; }

        /// <summary>
        /// The domicile.
        /// </summary>
        [ExportableChildObject("domicileData")]
        public DomicileData DomicileData { get; set; }

		/// <summary>
		/// Data of the leading provision
		/// </summary>
		[ExportableChildObject("provisionLeading", ExportSuffix = "_1", ExcelExportName = "provision")]
		public Provision ProvisionLeading { get; set; }

		/// <summary>
		/// Data of the second provision
		/// </summary>
		[ExportableChildObject("provisionSecond", ExportSuffix = "_2", ExcelExportName = "provision")]
		public Provision ProvisionSecond { get; set; }
		
		/// <summary>
		/// Provision calculation general settings
		/// </summary>
		[ExportableChildObject("generalSettings")]
		public ProvisionGeneralSettings GeneralSettings{ get; set; }

		/// <summary>
		/// Income and asset analysis that is chosen as base to calculate the provision variant
		/// </summary>
		public int? IncomeAssetVariantId { get; set; }
	}
}

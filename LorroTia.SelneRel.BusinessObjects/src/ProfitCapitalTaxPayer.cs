using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the tax payers.
    /// </summary>
    /// <value>
    /// The tax payers.
    /// </value>
    [Serializable]
    public class ProfitCapitalTaxPayer : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the ProfitCapitalTaxPayer class.
        /// </summary>
        public ProfitCapitalTaxPayer()
        {
            // The domicile list starts empty so it can be exported under "domiciles" and looped
            // over without a null check. Sequence holds the display order and is not exported, and
            // nothing here keeps its values unique or sorts the list by them. LegalForm is
            // nullable, so a tax payer can exist before its legal form is chosen.
            Domiciles = new Collection<ProfitCapitalDomicile>();
        }

        /// <summary>
        /// Gets or sets the domiciles.
        /// </summary>
        /// <value>
        /// The domiciles.
        /// </value>
        [ExportableChildList("domiciles", "domicile")]
        public Collection<ProfitCapitalDomicile> Domiciles { get; set; }
        
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the profit capital variant id.
        /// </summary>
        /// <value>
        /// The profit capital variant id.
        /// </value>
        public int ProfitCapitalVariantId { get; set; }

        /// <summary>
        /// Gets or sets the legal form.
        /// </summary>
        /// <value>
        /// The legal form.
        /// </value>
        public LegalFormType? LegalForm { get; set; }
		
		/// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Sequence { get; set; }

		/// <summary>
        /// Gets or sets a value indicating whether this instance is ideal purpose.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is ideal purpose; otherwise, <c>false</c>.
        /// </value>
        [ExportableValue("isIdealPurpose")]
		public bool IsIdealPurpose { get; set; }

    }
}

using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// a variant of profit capital calculation
    /// </summary>
    [Serializable]
    public class ProfitCapitalVariant : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalVariant"/> class.
        /// </summary>
        public ProfitCapitalVariant()
        {
            // Year defaults to the calendar year of the local clock at the moment the object is
            // built. An object rebuilt through this constructor around New Year can therefore get
            // a different year than the one first stored, unless a deserializer overwrites the
            // value afterwards. The default also shifts with the time zone of the machine running
            // the code.
            Year = DateTime.Today.Year;
            // The tax payer list starts empty so that export under "taxpayers" and looping never
            // see null. Enterprise is exported as a child object but is hidden from object dumps,
            // and EnterpriseId can be null when no enterprise is linked.
            TaxPayers = new Collection<ProfitCapitalTaxPayer>();
        }

        /// <summary>
        /// Gets or sets the tax payers.
        /// </summary>
        /// <value>
        /// The tax payers.
        /// </value>
        [ExportableChildList("taxpayers", "taxpayer")]
        public Collection<ProfitCapitalTaxPayer> TaxPayers { get; set; }
        
        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        [ExportableValue("year")]
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the dossier id.
        /// </summary>
        /// <value>
        /// The dossier id.
        /// </value>
        public int DossierId { get; set; }

        /// <summary>
        /// Gets or sets the enterprise id.
        /// </summary>
        /// <value>
        /// The enterprise id.
        /// </value>
        public int? EnterpriseId { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Sequence { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the enterprise.
        /// </summary>
        /// <value>
        /// The enterprise.
        /// </value>
        [ObjectDumpIgnore]
        [ExportableChildObject("enterprise")]
        public Enterprise Enterprise { get; set; }
    }
}

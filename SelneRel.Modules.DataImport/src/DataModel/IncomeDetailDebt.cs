using System.ComponentModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for a specific debt.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailDebt
    {
        /// <summary>
        /// Gets or sets the debt type.
        /// </summary>
        public DebtType DebtType { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// Gets or sets the interests.
        /// </summary>
        public decimal Interests { get; set; }
    }
}

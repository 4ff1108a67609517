using System.ComponentModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for a correction element.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailCorrection
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the income correction canton.
        /// </summary>
        public decimal ValueIncomeCanton { get; set; }
        /// <summary>
        /// Gets or sets the income correction federal.
        /// </summary>
        public decimal ValueIncomeFederal { get; set; }
    }
}

using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents an income detail correction that will be linked to income details.
    /// </summary>
    [System.Serializable]
    public class IncomeDetailCorrection : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Description.
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Income value canton.
        /// </summary>
        [ExportableValue("valueIncomeCanton")]
        public decimal ValueIncomeCanton { get; set; }

        /// <summary>
        /// Income value federal.
        /// </summary>
        [ExportableValue("valueIncomeFederal")]
        public decimal ValueIncomeFederal { get; set; }
    }
}

using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents an income detail debt that will be linked to income details.
    /// </summary>
    [System.Serializable]
    public class IncomeDetailDebt : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Type of the debt.
        /// </summary>
        [ExportableValue("debtType", ExportableEnumKey = "debtTypeCode")]
        public DebtType DebtType { get; set; }

        /// <summary>
        /// Description of the debt.
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Amount of the debt.
        /// </summary>
        [ExportableValue("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Interests of the debt.
        /// </summary>
        [ExportableValue("interests")]
        public decimal Interests { get; set; }
    }
}

using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Base class for an income detail object.
    /// </summary>
    [System.Serializable]
    public abstract class IncomeDetailObjectBase
    {
        /// <summary>
        /// Unique indentification number of the <see cref="IncomeDetailObjectBase"/>.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Unique identification number of the <see cref="IncomeDetail"/> association.
        /// </summary>
        public int IncomeDetailId { get; set; }
    }
}

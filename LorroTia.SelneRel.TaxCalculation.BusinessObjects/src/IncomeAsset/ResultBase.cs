using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Base class for non specific result infromation
    /// </summary>
    [Serializable]
    public class ResultBase
    {
        /// <summary>
        /// Id
        /// </summary>
        /// <value>Id</value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// TotalIncomeCanton
        /// </summary>
        /// <value>TotalIncomeCanton</value>
        [ExportableValue("totalIncomeCanton")]
        public decimal TotalIncomeCanton { get; set; }

        /// <summary>
        /// TotalIncomeFederal
        /// </summary>
        /// <value>TotalIncomeFederal</value>
        [ExportableValue("totalIncomeFederal")]
        public Nullable<decimal> TotalIncomeFederal { get; set; }

        /// <summary>
        /// TotalAsset
        /// </summary>
        /// <value>TotalAsset</value>
        [ExportableValue("totalAssets")]
        public decimal TotalAsset { get; set; }
    }
}

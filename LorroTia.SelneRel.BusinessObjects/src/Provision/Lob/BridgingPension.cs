using System;
using LorroTia.SelneRel.BusinessObjects.Export;


namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
    /// <summary>
    /// The BridgingPension.
    /// </summary>
    [Serializable]
    public class BridgingPension : IBusinessObject
    {
        #region IBusinessObject Members

        /// <summary>
        /// Unique Id
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        #endregion

        #region properties

        /// <summary>
        /// LobDetail Id
        /// </summary>
        public int LobDetailsId { get; set; }

        /// <summary>
        /// Description. 
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Start date
        /// </summary>
        [ExportableValue("startDate")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// End date
        /// </summary>
        [ExportableValue("endDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Amount.
        /// </summary>
        [ExportableValue("amount")]
        public decimal? Amount { get; set; }

        #endregion
    }
}

using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for pensions.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailPension
    {
        /// <summary>
        /// Gets or sets pension value of the leading tax payer.
        /// </summary>
        public decimal OasiPensionLeading { get; set; }
        /// <summary>
        /// Gets or sets pension value of the second tax payer.
        /// </summary>
        public decimal OasiPensionSecond { get; set; }
        /// <summary>
        /// Gets or sets pension life annuities value of the leading tax payer.
        /// </summary>
        public decimal LifeAnnuitiesLeading { get; set; }
        /// <summary>
        /// Gets or sets pension life annuities value of the second tax payer.
        /// </summary>
        public decimal LifeAnnuitiesSecond { get; set; }
        /// <summary>
        /// Gets or sets other pension value of the leading tax payer.
        /// </summary>
        public decimal OtherPensionLeading { get; set; }
        /// <summary>
        /// Gets or sets other pension value of the second tax payer.
        /// </summary>
        public decimal OtherPensionSecond { get; set; }
        /// <summary>
        /// Gets or sets lob pension 80% of the leading tax payer.
        /// </summary>
        public decimal LobPension80Leading { get; set; }
        /// <summary>
        /// Gets or sets lob pension 80% of the second tax payer.
        /// </summary>
        public decimal LobPension80Second { get; set; }
        /// <summary>
        /// Gets or sets lob pension of the leading tax payer.
        /// </summary>
        public decimal LobPensionLeading { get; set; }
        /// <summary>
        /// Gets or sets lob pension of the second tax payer.
        /// </summary>
        public decimal LobPensionSecond { get; set; }
        /// <summary>
        /// Gets or sets the loss of acquision compensation of the leading tax payer.
        /// </summary>
        public decimal LossOfAcquisitionCompensationLeading { get; set; }
        /// <summary>
        /// Gets or sets the loss of acquision compensation of the second tax payer.
        /// </summary>
        public decimal LossOfAcquisitionCompensationSecond { get; set; }
        /// <summary>
        /// Gets or sets the unemployment daily allowance of the leading tax payer.
        /// </summary>
        public decimal UnemploymentDailyAllowanceLeading { get; set; }
        /// <summary>
        /// Gets or sets the unemployment daily allowance of the second tax payer.
        /// </summary>
        public decimal UnemploymentDailyAllowanceSecond { get; set; }
        /// <summary>
        /// Gets or sets children and family allowances directly paid out by the Compensation Fund to recipients of a LOB. 
        /// </summary>
        public decimal DirectlyPaidOutChildrenAndFamilyAllowance { get; set; }
    }
}

using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents an income detail pension that will be linked to income details.
    /// </summary>
    [System.Serializable]
    public class IncomeDetailPension : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// OASI pension leading person.
        /// </summary>
        [ExportableValue("oasiPensionLeading")]
        public decimal OasiPensionLeading { get; set; }

        /// <summary>
        /// OASI pension second person.
        /// </summary>
        [ExportableValue("oasiPensionSecond")]
        public decimal OasiPensionSecond { get; set; }

        /// <summary>
        /// LOB pension leading person.
        /// </summary>
        [ExportableValue("lobPensionLeading")]
        public decimal LobPensionLeading { get; set; }

        /// <summary>
        /// LOB pension second person.
        /// </summary>
        [ExportableValue("lobPensionSecond")]
        public decimal LobPensionSecond { get; set; }

        /// <summary>
        /// Life annuities leading person.
        /// </summary>
        [ExportableValue("lifeAnnuitiesLeading")]
        public decimal LifeAnnuitiesLeading { get; set; }

        /// <summary>
        /// Life annuities second person.
        /// </summary>
        [ExportableValue("lifeAnnuitiesSecond")]
        public decimal LifeAnnuitiesSecond { get; set; }

        /// <summary>
        /// Other pension leading person.
        /// </summary>
        [ExportableValue("otherPensionLeading")]
        public decimal OtherPensionLeading { get; set; }

        /// <summary>
        /// Other pension second person.
        /// </summary>
        [ExportableValue("otherPensionSecond")]
        public decimal OtherPensionSecond { get; set; }

        /// <summary>
        /// Save part of LOB for 80 years and older leading person.
        /// </summary>
        [ExportableValue("lobPension80Leading")]
        public decimal LobPension80Leading { get; set; }

        /// <summary>
        /// Save part of LOB for 80 years and older second person.
        /// </summary>
        [ExportableValue("lobPension80Second")]
        public decimal LobPension80Second { get; set; }
    }
}

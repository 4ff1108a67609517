/*
 * Describes one miscellaneous asset under an AssetsDetail, found by AssetsDetailId. It holds
 * capital and pension benefits for disability and death, each split into accident and illness
 * cases, plus retirement capital and pension. Each pension has a from date and an until date
 * bounding when it applies. All amounts and dates are nullable, so an absent benefit stays apart
 * from zero. Only the retirement flag is a plain bool.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Assets
{
    [Serializable]
    public class AssetMiscellaneous : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Parent key to AssetsDetail; it is not marked for export.
        /// </summary>
        public int AssetsDetailId { get; set; }
        /// <summary>
        /// The export key is capitalised here, while AssetSecurity uses description.
        /// </summary>
        [ExportableValue("Description")]
        public string Description { get; set; }
        [ExportableValue("disablilityCapitalAccident")]
        public decimal? DisablilityCapitalAccident { get; set; }
        [ExportableValue("disablilityPensionAccident")]
        public decimal? DisablilityPensionAccident { get; set; }
        /// <summary>
        /// This date pair bounds the accident disability pension. The same from/until pattern
        /// repeats for the illness, death and retirement pensions. The two dates are separate
        /// nullable values.
        /// </summary>
        [ExportableValue("disablilityPensionFromDateAccident")]
        public DateTime? DisablilityPensionFromDateAccident { get; set; }
        [ExportableValue("disablilityPensionUntilDateAccident")]
        public DateTime? DisablilityPensionUntilDateAccident { get; set; }
        [ExportableValue("disablilityCapitaIllness")]
        public decimal? DisablilityCapitaIllness { get; set; }
        [ExportableValue("disablilityPensionIllness")]
        public decimal? DisablilityPensionIllness { get; set; }
        [ExportableValue("disablilityPensionFromDateIllness")]
        public DateTime? DisablilityPensionFromDateIllness { get; set; }
        [ExportableValue("disablilityPensionUntilDateIllness")]
        public DateTime? DisablilityPensionUntilDateIllness { get; set; }
        [ExportableValue("deathCapitalAccident")]
        public decimal? DeathCapitalAccident { get; set; }
        [ExportableValue("deathPensionAccident")]
        public decimal? DeathPensionAccident { get; set; }
        [ExportableValue("deathPensionFromDateAccident")]
        public DateTime? DeathPensionFromDateAccident { get; set; }
        [ExportableValue("deathPensionUntilDateAccident")]
        public DateTime? DeathPensionUntilDateAccident { get; set; }
        [ExportableValue("deathCapitalIllness")]
        public decimal? DeathCapitalIllness { get; set; }
        [ExportableValue("deathPensionIllness")]
        public decimal? DeathPensionIllness { get; set; }
        [ExportableValue("deathPensionFromDateIllness")]
        public DateTime? DeathPensionFromDateIllness { get; set; }
        [ExportableValue("deathPensionUntilDateIllness")]
        public DateTime? DeathPensionUntilDateIllness { get; set; }
        [ExportableValue("retirementCapital")]
        public decimal? RetirementCapital { get; set; }
        [ExportableValue("retirementPension")]
        public decimal? RetirementPension { get; set; }
        [ExportableValue("retirementPensionFromDate")]
        public DateTime? RetirementPensionFromDate { get; set; }
        [ExportableValue("retirementPensionUntilDate")]
        public DateTime? RetirementPensionUntilDate { get; set; }
        /// <summary>
        /// As a plain bool, this flag reads false on a new record rather than null.
        /// </summary>
        [ExportableValue("retirementBenefitsAvailableInCaseOfDisability")]
        public bool RetirementBenefitsAvailableInCaseOfDisability { get; set; }
    }
}

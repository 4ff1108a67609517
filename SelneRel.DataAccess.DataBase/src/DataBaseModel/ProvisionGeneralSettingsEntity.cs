/*
 * Row shape for the ProvisionGeneralSettings table: rates and on/off switches for one provision
 * variant, linked to it through ProvisionVariantId.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("ProvisionGeneralSettings")]
    public class ProvisionGeneralSettingsEntity : IEntity
    {
        /// <summary>
        /// The database assigns the key on insert; a new entity carries the int default 0 until
        /// then.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal InterestOnCapitalRate { get; set; }

        public decimal InflationRate { get; set; }

        public bool WithAssets { get; set; }

        public bool WithOffers { get; set; }

        public bool WithSpouseBenefits { get; set; }

        public bool UsePartnerRegularBenefits { get; set; }

        public bool WithShortTermDisability { get; set; }

        public bool WithIncome { get; set; }

        public bool WithIntrest { get; set; }

        public bool InclusiveTaxes { get; set; }

        public bool UseCapitalAsPension { get; set; }

        /// <summary>
        /// This uses the business-layer type directly, while ProvisionPersonalSettingsEntity keeps
        /// its gap calculation types as plain int. The age limit next to it is nullable.
        /// </summary>
        public GapCalculationTypeRetirement GapCalculationTypeRetirement { get; set; }

        public int? GapCalculationRetirementUntilAge { get; set; }



        public int ProvisionVariantId { get; set; }

        public virtual ProvisionVariantEntity ProvisionVariant { get; set; }

    }
}

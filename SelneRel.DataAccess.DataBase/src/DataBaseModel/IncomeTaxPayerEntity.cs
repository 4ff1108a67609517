/*
 * Describes one taxpayer setup of an IncomeVariantEntity in the IncomeTaxPayers table, linked
 * through IncomeVariantId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeTaxPayers")]
    public class IncomeTaxPayerEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int AssignedPersonsTypeValue { get; set; }

        /// <summary>
        /// Children counts, denominations and the federal tariff type are nullable ints, so null
        /// marks a value that was never entered and stays distinct from 0. Among the type columns,
        /// only AssignedPersonsTypeValue is non-nullable.
        /// </summary>
        public int? ChildrenCount { get; set; }

        public int? ChildrenResponsibility { get; set; }

        public int? DenominationLeading { get; set; }

        public int? DenominationSecond { get; set; }

        public int? TariffTypeFederationValue { get; set; }

        public string Description { get; set; }

        public int IncomeVariantId { get; set; }

        public virtual IncomeVariantEntity IncomeVariant { get; set; }
    }
}

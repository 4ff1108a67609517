/*
 * Persists one set of credit amounts per row in the IncomeCreditsPaymentsEntity table, with the
 * amount split into federation, canton, municipality, parish and not-assigned columns. DomicileId
 * is the foreign key that Entity Framework pairs by name with the virtual Domicile navigation to
 * IncomeDomicileEntity.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeCreditsPaymentsEntity")]
    public class IncomeCreditsPaymentsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int CreditType { get; set; }

        public string Description { get; set; }

        public decimal CreditFederation { get; set; }

        public decimal CreditCanton { get; set; }

        public decimal CreditMunicipality { get; set; }

        public decimal CreditParish { get; set; }

        public decimal CreditNotAssigned { get; set; }

        public int DomicileId { get; set; }

        public virtual IncomeDomicileEntity Domicile { get; set; }
    }
}

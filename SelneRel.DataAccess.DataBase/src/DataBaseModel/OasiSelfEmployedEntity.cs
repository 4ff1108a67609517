/*
 * Row type for the OasiSelfEmployed table that holds one yearly record of a person's income
 * figures and rates, tied to an owning dossier through DossierId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    ///<inheritdoc cref="OasiSelfEmployed"/>
    [Table("OasiSelfEmployed")]
    public class OasiSelfEmployedEntity : IEntity
    {
        /// <summary>
        /// Identity column, so the database assigns the value on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; } = 0;

        public int Year { get; set; }
        public string Name { get; set; }
        public int? Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public decimal? NetIncomeRelevant { get; set; }
        public decimal? AdministrationCostsRate { get; set; }
        public decimal? FamilyCompensationFundRate { get; set; }
        /// <summary>
        /// Unlike the other amounts this one is not nullable, so it reads as 0 when unset.
        /// </summary>
        public decimal ContributionsRegistered { get; set; }
        public decimal? InterestsEquityCapitalRate { get; set; }

        //Foreign Key
        public int DossierId {  get; set; }
        /// <summary>
        /// Navigation to the dossier that DossierId refers to.
        /// </summary>
        public virtual DossierEntity Dossier { get; set; }

    }
}

/*
 * Copies the main self-employed record between OasiSelfEmployedEntity and OasiSelfEmployed, with
 * one Perform override per direction, after rejecting null arguments. All properties keep their
 * names on both sides. Only Gender changes type, from a nullable integer on the entity to a
 * nullable GenderType on the business object.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class OasiSelfEmployedMapper : Mapper<OasiSelfEmployed, OasiSelfEmployedEntity>
    {
        protected override void Perform(OasiSelfEmployedEntity source, OasiSelfEmployed target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.AdministrationCostsRate = source.AdministrationCostsRate;
            target.ContributionsRegistered = source.ContributionsRegistered;
            target.DateOfBirth = source.DateOfBirth;
            target.FamilyCompensationFundRate = source.FamilyCompensationFundRate;
            // Null stays null. Any other integer becomes a GenderType value even if no member has
            // that number, because C# enum casts do not check the range.
            target.Gender = (GenderType?)source.Gender;
            target.Name = source.Name;
            target.NetIncomeRelevant = source.NetIncomeRelevant;
            target.Year = source.Year;
            target.InterestsEquityCapitalRate = source.InterestsEquityCapitalRate;
        }

        protected override void Perform(OasiSelfEmployed source, OasiSelfEmployedEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.AdministrationCostsRate = source.AdministrationCostsRate;
            target.ContributionsRegistered = source.ContributionsRegistered;
            target.DateOfBirth = source.DateOfBirth;
            target.FamilyCompensationFundRate = source.FamilyCompensationFundRate;
            // The enum's underlying number is stored, so a value read as (GenderType)1 is written
            // back as 1. This is the exact inverse of the cast in the other override.
            target.Gender = (int?)source.Gender;
            target.Name = source.Name;
            target.NetIncomeRelevant = source.NetIncomeRelevant;
            target.Year = source.Year;
            target.InterestsEquityCapitalRate = source.InterestsEquityCapitalRate;
        }
    }
}

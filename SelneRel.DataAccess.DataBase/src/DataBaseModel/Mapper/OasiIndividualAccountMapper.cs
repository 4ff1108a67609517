/*
 * Copies an OASI individual account summary between the business object and its database entity.
 * The account belongs to a first-pillar record through FirstPillarId. Both overrides check for
 * null first and then copy the same six values.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class OasiIndividualAccountMapper : Mapper<OasiIndividualAccount, OasiIndividualAccountEntity>
    {
        protected override void Perform(OasiIndividualAccountEntity source, OasiIndividualAccount target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.FirstPillarId = source.FirstPillarId;
            // These totals are taken from the other object as stored. They are not recomputed from
            // the account's entries, so mapping keeps whatever totals the source held even if
            // entries have changed.
            target.IncomeUntilTodayTotal = source.IncomeUntilTodayTotal;
            target.EducationalCreditsUntilTodayTotal = source.EducationalCreditsUntilTodayTotal;
            target.EducationalCreditsCorrectionUntilTodayTotal = source.EducationalCreditsCorrectionUntilTodayTotal;
            // AdmissionYearEffective is copied without any range check.
            target.AdmissionYearEffective = source.AdmissionYearEffective;
        }


        /// <summary>
        /// Business-to-entity direction, with the same null checks and the same six assignments.
        /// </summary>
        protected override void Perform(OasiIndividualAccount source, OasiIndividualAccountEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.FirstPillarId = source.FirstPillarId;
            target.IncomeUntilTodayTotal = source.IncomeUntilTodayTotal;
            target.EducationalCreditsUntilTodayTotal = source.EducationalCreditsUntilTodayTotal;
            target.EducationalCreditsCorrectionUntilTodayTotal = source.EducationalCreditsCorrectionUntilTodayTotal;
            target.AdmissionYearEffective = source.AdmissionYearEffective;
        }
    }
}

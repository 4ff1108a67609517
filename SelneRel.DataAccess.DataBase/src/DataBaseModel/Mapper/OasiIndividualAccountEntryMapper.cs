/*
 * Copies one OASI individual account entry between the business object and its database entity.
 * Each entry belongs to an account through OasiIndividualAccountId and holds a Year, an Amount, a
 * CorrectionEducationalCredits value and Remarks. Each direction validates both arguments before
 * any write and then assigns the six values as they are.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class OasiIndividualAccountEntryMapper : Mapper<OasiIndividualAccountEntry, OasiIndividualAccountEntryEntity>
    {
        protected override void Perform(OasiIndividualAccountEntryEntity source, OasiIndividualAccountEntry target)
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
            target.OasiIndividualAccountId = source.OasiIndividualAccountId;
            target.Year = source.Year;
            target.Amount = source.Amount;
            // The correction value is copied apart from Amount. Neither is adjusted by the other
            // during mapping.
            target.CorrectionEducationalCredits = source.CorrectionEducationalCredits;
            // Remarks is assigned directly, so a null on one side stays null on the other.
            target.Remarks = source.Remarks;
        }


        protected override void Perform(OasiIndividualAccountEntry source, OasiIndividualAccountEntryEntity target)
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
            target.OasiIndividualAccountId = source.OasiIndividualAccountId;
            target.Year = source.Year;
            target.Amount = source.Amount;
            target.CorrectionEducationalCredits = source.CorrectionEducationalCredits;
            target.Remarks = source.Remarks;
        }
    }
}

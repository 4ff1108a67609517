/*
 * Copies a simplified first-pillar record between OasiSimplifiedEntity and OasiSimplified, with
 * one Perform override per direction. After the null checks, each override copies nine properties
 * under identical names with no conversion. A value read from an entity and written back therefore
 * comes out unchanged.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

    class OasiSimplifiedMapper : Mapper<OasiSimplified, OasiSimplifiedEntity>
    {
        protected override void Perform(OasiSimplifiedEntity source, OasiSimplified target)
        {
            if (source == null)
            {
                // nameof(source) yields the string "source", the same parameter name the other
                // mappers pass as a literal.
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            // FirstPillarId is the link to the owning first-pillar record and must be copied in
            // both directions for the row to stay attached to it.
            target.FirstPillarId = source.FirstPillarId;
            target.OasiIncomeBeforeMarriage = source.OasiIncomeBeforeMarriage;
            target.OasiIncomeDuringMarriage = source.OasiIncomeDuringMarriage;
            target.OasiIncomeUntilRetirement = source.OasiIncomeUntilRetirement;
            target.CorrectionEducationalCredits = source.CorrectionEducationalCredits;
            target.AdmissionYearEffective = source.AdmissionYearEffective;
            // The two missing-years counts are separate properties split at 1979, and each is
            // copied on its own. Neither direction combines or recomputes them.
            target.MissingYearsBefore1979 = source.MissingYearsBefore1979;
            target.MissingYearsAfter1979 = source.MissingYearsAfter1979;
        }

        protected override void Perform(OasiSimplified source, OasiSimplifiedEntity target)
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
            target.OasiIncomeBeforeMarriage = source.OasiIncomeBeforeMarriage;
            target.OasiIncomeDuringMarriage = source.OasiIncomeDuringMarriage;
            target.OasiIncomeUntilRetirement = source.OasiIncomeUntilRetirement;
            target.CorrectionEducationalCredits = source.CorrectionEducationalCredits;
            target.AdmissionYearEffective = source.AdmissionYearEffective;
            target.MissingYearsBefore1979 = source.MissingYearsBefore1979;
            target.MissingYearsAfter1979 = source.MissingYearsAfter1979;
        }
    }
}

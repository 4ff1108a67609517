/*
 * Maps capital variant records between the business object and its database entity in both
 * directions. Each overload throws ArgumentNullException for a null source or target and then
 * overwrites the target's fields.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvidenceCapitalVariantMapper : Mapper<ProvidenceCapitalVariant, ProvidenceCapitalVariantEntity>
    {
        protected override void Perform(ProvidenceCapitalVariantEntity source, ProvidenceCapitalVariant target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Description = source.Description;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
            // Partnership is nullable on both sides. Null stays null, and a stored int becomes the
            // PartnershipType member with that underlying value, without any range check.
            target.Partnership = source.Partnership.HasValue ? (PartnershipType?)source.Partnership.Value : null;
            target.Sequence = source.Sequence;
        }
        protected override void Perform(ProvidenceCapitalVariant source, ProvidenceCapitalVariantEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Description = source.Description;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
            // The reverse step stores the enum's underlying int, so reading it back through the
            // overload above restores the same member.
            target.Partnership = source.Partnership.HasValue ? (int?)source.Partnership.Value : null;
            target.Sequence = source.Sequence;
        }
    }
}

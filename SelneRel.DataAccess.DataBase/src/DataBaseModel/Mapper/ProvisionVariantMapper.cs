/*
 * Maps a provision variant between the business object and its database entity, with one Perform
 * overload per direction. Every field, including the analysis date and the family, dossier and
 * income asset variant links, is copied without conversion, so both sides must declare matching
 * types. Each overload throws ArgumentNullException for a null source or target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvisionVariantMapper : Mapper<ProvisionVariant, ProvisionVariantEntity>
    {
        protected override void Perform(ProvisionVariantEntity source, ProvisionVariant target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.IsLightVersion = source.IsLightVersion;
            target.Description = source.Description;
            target.DateOfAnalysis = source.DateOfAnalysis;
            target.FamilyId = source.FamilyId;
            target.DossierId = source.DossierId;
            // IncomeAssetVariantId is copied as it is in both directions, so the variant keeps the
            // same link after a round trip.
            target.IncomeAssetVariantId = source.IncomeAssetVariantId;
        }

        protected override void Perform(ProvisionVariant source, ProvisionVariantEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.IsLightVersion = source.IsLightVersion;
            target.Description = source.Description;
            target.DateOfAnalysis = source.DateOfAnalysis;
            target.FamilyId = source.FamilyId;
            target.DossierId = source.DossierId;
            target.IncomeAssetVariantId = source.IncomeAssetVariantId;
        }
    }
}

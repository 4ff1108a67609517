/*
 * Copies LobDetails between the business object and its database entity. The Id, the ProvisionId
 * parent key, VestedBenefits, ExistingCapitalThirdPillar and PurchaseCorrection are assigned
 * directly in each direction.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobDetailsMapper : Mapper<LobDetails, LobDetailsEntity>
    {
        protected override void Perform(LobDetailsEntity source, LobDetails target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // ProvisionId links these details to their provision and is carried over unchanged, so
            // the relation survives a round trip.
            target.ProvisionId = source.ProvisionId;
            target.VestedBenefits = source.VestedBenefits;
            target.ExistingCapitalThirdPillar = source.ExistingCapitalThirdPillar;
            target.PurchaseCorrection = source.PurchaseCorrection;
        }

        protected override void Perform(LobDetails source, LobDetailsEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // The save direction copies the same five values in the same order as the load
            // direction.
            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
            target.VestedBenefits = source.VestedBenefits;
            target.ExistingCapitalThirdPillar = source.ExistingCapitalThirdPillar;
            target.PurchaseCorrection = source.PurchaseCorrection;
        }
    }
}

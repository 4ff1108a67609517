/*
 * Copies a bridging pension between the business object and its database entity, in both
 * directions. All fields map one to one with no conversion, and each method throws on a null
 * argument before it writes anything.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using System;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class BridgingPensionMapper : Mapper<BridgingPension, BridgingPensionEntity> {
        /// <summary>
        /// Load direction, entity to business object.
        /// </summary>
        protected override void Perform(BridgingPensionEntity source, BridgingPension target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // The link to the parent record is copied as a plain key. No lookup or check is made
            // here.
            target.LobDetailsId = source.LobDetailsId;
            target.Description = source.Description;
            // The start and end dates are copied independently, and no ordering between them is
            // enforced in either direction.
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.Amount = source.Amount;
        }

        /// <summary>
        /// Save direction, which mirrors the load method property for property.
        /// </summary>
        protected override void Perform(BridgingPension source, BridgingPensionEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.LobDetailsId = source.LobDetailsId;
            target.Description = source.Description;
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.Amount = source.Amount;
        }
    }
}

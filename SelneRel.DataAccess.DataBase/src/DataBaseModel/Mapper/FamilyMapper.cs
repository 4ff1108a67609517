/*
 * Maps a family between business object and entity, in both directions. Name and the partnership
 * start are copied directly. The partnership kind uses a plain enum/int cast, while the residence
 * type is optional and uses a nullable cast, so null survives both directions.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    /// <summary>
    ///     Represents the mapper between a BusinessObject and a DataEntity
    /// </summary>
    /// <seealso cref="Mapper{Family, FamilyEntity}" />
    internal class FamilyMapper : Mapper<LorroTia.SelneRel.BusinessObjects.Family, FamilyEntity> {
        /// <summary>
        /// Load direction, entity to business object.
        /// </summary>
        protected override void Perform(FamilyEntity source, LorroTia.SelneRel.BusinessObjects.Family target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Name = source.Name;
            // Plain cast with no range check. An undefined integer loads as an unnamed
            // PartnershipType value.
            target.Partnership = (LorroTia.SelneRel.BusinessObjects.PartnershipType)source.PartnershipValue;
            target.PartnershipSince = source.PartnershipSince;
            // Note the name change: the entity's ResidenceValue becomes ResidenceType. The
            // nullable cast keeps a missing value as null.
            target.ResidenceType = (LorroTia.SelneRel.BusinessObjects.ResidenceType?)source.ResidenceValue;
        }

        /// <summary>
        /// Save direction, which reverses the casts above.
        /// </summary>
        protected override void Perform(LorroTia.SelneRel.BusinessObjects.Family source, FamilyEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Name = source.Name;
            // Stores the enum's underlying number, so saved rows depend on the current
            // PartnershipType numbering.
            target.PartnershipValue = (int)source.Partnership;
            target.PartnershipSince = source.PartnershipSince;
            target.ResidenceValue = (int?)source.ResidenceType;
        }
    }
}

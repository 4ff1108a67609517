/*
 * Maps a dossier between business object and entity, in both directions. Only Id and Name are
 * copied, and each method throws on a null argument before it writes.
 */
using System;

using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    /// <summary>
    ///     Represents the mapper between a BusinessObject and a DataEntity
    /// </summary>
    /// <seealso cref="Mapper{Dossier, DossierEntity}" />
    internal class DossierMapper : Mapper<Dossier, DossierEntity> {
        /// <summary>
        /// Save direction, business object to entity.
        /// </summary>
        protected override void Perform(Dossier source, DossierEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Name = source.Name;
        }

        /// <summary>
        /// Load direction, which mirrors the save method.
        /// </summary>
        protected override void Perform(DossierEntity source, Dossier target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Name = source.Name;
        }
    }
}

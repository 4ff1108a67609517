/*
 * Maps a spreadsheet scenario between business object and entity, in both directions. It carries
 * the owning dossier's key, the template's key and version, the text fields and the two
 * timestamps. Each method copies every field unchanged after its null checks.
 */
using System;

using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    /// <summary>
    /// Represents the mapper between a business object and a data entity.
    /// </summary>
    /// <seealso cref="LorroTia.EvriVia.UtilitiesStandard.Mapping.Mapper{ExcelScenario, ExcelScenarioEntity}" />
    internal class ExcelScenarioMapper : Mapper<ExcelScenario, ExcelScenarioEntity> {
        /// <summary>
        /// Save direction, business object to entity.
        /// </summary>
        protected override void Perform(ExcelScenario source, ExcelScenarioEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            // The dossier and template links are plain keys, copied without any lookup.
            target.DossierId = source.DossierId;
            target.ExcelTemplateId = source.ExcelTemplateId;
            target.Title = source.Title;
            target.Comment = source.Comment;
            // This mapper sets no time itself. The creation and modification dates are written
            // exactly as the source holds them.
            target.CreationDate = source.CreationDate;
            target.ModificationDate = source.ModificationDate;
            // The template version is carried together with the template key.
            target.ExcelTemplateVersion = source.ExcelTemplateVersion;
        }

        /// <summary>
        /// Load direction, which mirrors the save method.
        /// </summary>
        protected override void Perform(ExcelScenarioEntity source, ExcelScenario target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.ExcelTemplateId = source.ExcelTemplateId;
            target.Title = source.Title;
            target.Comment = source.Comment;
            target.CreationDate = source.CreationDate;
            target.ModificationDate = source.ModificationDate;
            target.ExcelTemplateVersion = source.ExcelTemplateVersion;
        }
    }
}

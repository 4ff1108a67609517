/*
 * Maps the assets detail header between business object and entity. Each direction copies only the
 * record's key and its provision link.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    /// <summary>
    ///     Represents the mapper between a BusinessObject and a DataEntity
    /// </summary>
    /// <seealso cref="Mapper{AssetsDetail, AssetsDetailEntity}" />
    internal class AssetsDetailMapper : Mapper<AssetsDetail, AssetsDetailEntity> {
        /// <summary>
        /// Load direction. The null checks run first, so a bad call throws before the target is
        /// changed.
        /// </summary>
        protected override void Perform(AssetsDetailEntity source, AssetsDetail target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            // Only Id and ProvisionId are carried. No asset collections are copied here, so any
            // children are handled outside this method.
            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
        }

        protected override void Perform(AssetsDetail source, AssetsDetailEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
        }
    }
}

/*
 * Maps the earned-income details header between business object and entity, in both directions.
 * Each method copies only the record's key and its provision link.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class EarnedIncomeDetailsMapper : Mapper<EarnedIncomeDetails, EarnedIncomeDetailsEntity> {
        /// <summary>
        /// Load direction. Null arguments throw before anything is written.
        /// </summary>
        protected override void Perform(EarnedIncomeDetailsEntity source, EarnedIncomeDetails target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            // No employment list is copied here. Only Id and ProvisionId cross over.
            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
        }

        protected override void Perform(EarnedIncomeDetails source, EarnedIncomeDetailsEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
        }
    }
}

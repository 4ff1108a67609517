/*
 * Maps the first-pillar details between business object and entity, in both directions. Each
 * method copies the key, the provision link and the retirement age and month unchanged, after
 * throwing on a null argument.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class FirstPillarDetailsMapper : Mapper<FirstPillarDetails, FirstPillarDetailsEntity> {
        /// <summary>
        /// Load direction, entity to business object.
        /// </summary>
        protected override void Perform(FirstPillarDetailsEntity source, FirstPillarDetails target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
            // Age and month are copied as two separate values with no range check, for example age
            // 65 with month 3.
            target.RetirementAge = source.RetirementAge;
            target.RetirementMonth = source.RetirementMonth;
        }

        /// <summary>
        /// Save direction, which mirrors the load method.
        /// </summary>
        protected override void Perform(FirstPillarDetails source, FirstPillarDetailsEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
            target.RetirementAge = source.RetirementAge;
            target.RetirementMonth = source.RetirementMonth;
        }
    }
}

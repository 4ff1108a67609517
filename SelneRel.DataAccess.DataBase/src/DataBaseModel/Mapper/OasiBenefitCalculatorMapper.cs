/*
 * Copies an OASI benefit calculator header between the business object and its database entity.
 * Only three keys travel, Id, DossierId and FamilyId, after both arguments pass the null checks.
 * Definitions and account rows are mapped separately by their own mappers.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class OasiBenefitCalculatorMapper : Mapper<OasiBenefitCalculator, OasiBenefitCalculatorEntity>
    {
        protected override void Perform(OasiBenefitCalculatorEntity source, OasiBenefitCalculator target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
        }


        /// <summary>
        /// Business-to-entity direction: assigns the same three keys onto the existing entity.
        /// </summary>
        protected override void Perform(OasiBenefitCalculator source, OasiBenefitCalculatorEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
        }
    }
}

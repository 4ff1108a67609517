/*
 * Copies one yearly row of an OASI benefit calculator's individual account between the business
 * object and its database entity. Each row belongs to a definition through
 * OasiBenefitCalculatorDefinitionId. Both overrides reject null arguments with
 * ArgumentNullException and then copy Id, the definition link, AdditionalCredits, Amount and Year
 * without change.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class OasiBenefitCalculatorIndividualAccountMapper : Mapper<OasiBenefitCalculatorIndividualAccount, OasiBenefitCalculatorIndividualAccountEntity>
    {
        protected override void Perform(OasiBenefitCalculatorIndividualAccountEntity source, OasiBenefitCalculatorIndividualAccount target)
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
            target.OasiBenefitCalculatorDefinitionId = source.OasiBenefitCalculatorDefinitionId;
            target.AdditionalCredits = source.AdditionalCredits;
            target.Amount = source.Amount;
            // Year is copied without any check, so nothing here prevents two rows of one
            // definition from carrying the same year.
            target.Year = source.Year;
        }


        /// <summary>
        /// Business-to-entity direction: overwrites every listed column of the target, including
        /// Id.
        /// </summary>
        protected override void Perform(OasiBenefitCalculatorIndividualAccount source, OasiBenefitCalculatorIndividualAccountEntity target)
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
            target.OasiBenefitCalculatorDefinitionId = source.OasiBenefitCalculatorDefinitionId;
            target.AdditionalCredits = source.AdditionalCredits;
            target.Amount = source.Amount;
            target.Year = source.Year;
        }
    }
}

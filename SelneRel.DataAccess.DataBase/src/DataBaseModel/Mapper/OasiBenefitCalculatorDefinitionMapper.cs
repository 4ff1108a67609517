/*
 * Copies an OASI benefit calculator definition between the business object and its database
 * entity. Each definition belongs to a calculator through OasiBenefitCalculatorId. Both Perform
 * overrides check their arguments first and then assign the same thirteen values in the same
 * order, with no conversion or calculation. A column added to the entity needs a matching line in
 * both overrides.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    /// <summary>
    /// The generic pair here is the key MapperFactory.GetMapper uses to find this class.
    /// </summary>
    internal class OasiBenefitCalculatorDefinitionMapper : Mapper<OasiBenefitCalculatorDefinition, OasiBenefitCalculatorDefinitionEntity>
    {
        /// <summary>
        /// Entity-to-business direction. Unlike most neighbouring mappers, this file places no
        /// space after "if", which has no effect on behaviour.
        /// </summary>
        protected override void Perform(OasiBenefitCalculatorDefinitionEntity source, OasiBenefitCalculatorDefinition target)
        {
            if(source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if(target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.OasiBenefitCalculatorId = source.OasiBenefitCalculatorId;
            // IsLeading is copied as a plain flag. The mapper does not check how many definitions
            // of one calculator have it set.
            target.IsLeading = source.IsLeading;
            target.OasiCalculation = source.OasiCalculation;
            // AdditionalCreditItems is assigned directly rather than converted item by item.
            target.AdditionalCreditItems = source.AdditionalCreditItems;
            target.AgeOfRetirement = source.AgeOfRetirement;
            target.ChildrenAnnuitiesUntilAge = source.ChildrenAnnuitiesUntilAge;
            target.IncomeBeforeMarriage = source.IncomeBeforeMarriage;
            target.IncomeDuringMarriage = source.IncomeDuringMarriage;
            target.IncomeUntilRetirement = source.IncomeUntilRetirement;
            // The two missing-contribution counts, before and since 1979, are copied separately.
            // Nothing adds them together or checks either one against OasiEntryYear.
            target.MissingBefore1979 = source.MissingBefore1979;
            target.MissingSince1979 = source.MissingSince1979;
            target.OasiEntryYear = source.OasiEntryYear;
        }


        /// <summary>
        /// Business-to-entity direction, with the same checks and the same thirteen assignments.
        /// </summary>
        protected override void Perform(OasiBenefitCalculatorDefinition source, OasiBenefitCalculatorDefinitionEntity target)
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
            target.OasiBenefitCalculatorId = source.OasiBenefitCalculatorId;
            target.IsLeading = source.IsLeading;
            target.OasiCalculation = source.OasiCalculation;
            target.AdditionalCreditItems = source.AdditionalCreditItems;
            target.AgeOfRetirement = source.AgeOfRetirement;
            target.ChildrenAnnuitiesUntilAge = source.ChildrenAnnuitiesUntilAge;
            target.IncomeBeforeMarriage = source.IncomeBeforeMarriage;
            target.IncomeDuringMarriage = source.IncomeDuringMarriage;
            target.IncomeUntilRetirement = source.IncomeUntilRetirement;
            target.MissingBefore1979 = source.MissingBefore1979;
            target.MissingSince1979 = source.MissingSince1979;
            target.OasiEntryYear = source.OasiEntryYear;
        }
    }
}

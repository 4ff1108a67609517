using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    /// <summary>
    /// Mapping of business object to entity and vice versa.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>
    /// <description>To entity with <see cref="Create{TEntity}"/></description>
    /// </item>
    /// <item>
    /// <description>From entity with <see cref="Create{TEntity}"/></description>
    /// </item>
    /// </list>
    /// </remarks>
    internal class IncomeTaxPayerRepartitionIncomeMapper : Mapper<IncomeTaxPayerRepartitionIncome, IncomeTaxPayerRepartitionIncomeEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeTaxPayerRepartitionIncomeEntity source, IncomeTaxPayerRepartitionIncome target)
        {
            // The null checks run first, so the target is left untouched on bad input.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // IncomeTaxPayerId links the allocation to its taxpayer.
            target.Id = source.Id;
            target.IncomeTaxPayerId = source.IncomeTaxPayerId;
            // The three manual allocation values are copied unchanged, with no conversion.
            target.ManualAllocationEarnedIncome = source.ManualAllocationEarnedIncome;
            target.ManualAllocationNetYieldAssetsOne = source.ManualAllocationNetYieldAssetsOne;
            target.ManualAllocationSocialDeductions = source.ManualAllocationSocialDeductions;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeTaxPayerRepartitionIncome source, IncomeTaxPayerRepartitionIncomeEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The field list must match the read direction one for one, or a manual allocation is
            // lost on the round trip.
            target.Id = source.Id;
            target.IncomeTaxPayerId = source.IncomeTaxPayerId;
            target.ManualAllocationEarnedIncome = source.ManualAllocationEarnedIncome;
            target.ManualAllocationNetYieldAssetsOne = source.ManualAllocationNetYieldAssetsOne;
            target.ManualAllocationSocialDeductions = source.ManualAllocationSocialDeductions;
        }
    }
}

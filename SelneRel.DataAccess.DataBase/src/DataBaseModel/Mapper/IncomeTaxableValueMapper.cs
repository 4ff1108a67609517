/*
 * Copies the taxable, rate-defining, privileged and deduction amounts of one IncomeTaxableValue
 * between the business object and its IncomeTaxableValueEntity, in both directions. Each Perform
 * override throws on a null source or target before writing anything. It then assigns the same
 * twenty-one properties one by one, with no renaming or conversion, so a value loaded and saved
 * unchanged comes back as it was. IncomeDomicileId links the record to its parent; nothing here
 * computes or checks the amounts, the mapper only carries them.
 */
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
    internal class IncomeTaxableValueMapper : Mapper<IncomeTaxableValue, IncomeTaxableValueEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeTaxableValueEntity source, IncomeTaxableValue target)
        {
            // The argument checks come first, so a null argument throws before any property of the
            // target is overwritten.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Id and IncomeDomicileId are copied as they are and not generated, so the record
            // keeps both its identity and its link to the domicile.
            target.Id = source.Id;
            target.IncomeDomicileId = source.IncomeDomicileId;
            // Canton and Federation amounts are separate properties, and each is copied on its
            // own; no value is derived from another here, so a figure such as NetIncome is
            // whatever the source held.
            target.PrivilegedAssets = source.PrivilegedAssets;
            target.PrivilegedIncomeCanton = source.PrivilegedIncomeCanton;
            target.PrivilegedIncomeFederation = source.PrivilegedIncomeFederation;
            target.RatedefAssets = source.RatedefAssets;
            target.RatedefIncomeCanton = source.RatedefIncomeCanton;
            target.RatedefIncomeFederation = source.RatedefIncomeFederation;
            target.TaxableAssets = source.TaxableAssets;
            target.TaxableIncomeCanton = source.TaxableIncomeCanton;
            target.TaxableIncomeFederation = source.TaxableIncomeFederation;
            target.TotalSocialDeductions = source.TotalSocialDeductions;
            target.InvestmentIncome = source.InvestmentIncome;
            target.NetIncome = source.NetIncome;
            // The properties from RebateGe onward are copied the same way; a property added to
            // only one override keeps its default value after a load or a save.
            target.RebateGe = source.RebateGe;
            target.MovablePropertyIncome = source.MovablePropertyIncome;
            target.SecondIncome = source.SecondIncome;
            target.DiffAmountIncome = source.DiffAmountIncome;
            target.DiffAmountAssets = source.DiffAmountAssets;
            target.PrivilegedDividend = source.PrivilegedDividend;
            target.NetIncomeDeducted = source.NetIncomeDeducted;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeTaxableValue source, IncomeTaxableValueEntity target)
        {
            // Same guard as the load direction.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // This mirrors the load direction in the same order, and every property name matches
            // on both sides.
            target.Id = source.Id;
            target.IncomeDomicileId = source.IncomeDomicileId;
            target.PrivilegedAssets = source.PrivilegedAssets;
            target.PrivilegedIncomeCanton = source.PrivilegedIncomeCanton;
            target.PrivilegedIncomeFederation = source.PrivilegedIncomeFederation;
            target.RatedefAssets = source.RatedefAssets;
            target.RatedefIncomeCanton = source.RatedefIncomeCanton;
            target.RatedefIncomeFederation = source.RatedefIncomeFederation;
            target.TaxableAssets = source.TaxableAssets;
            target.TaxableIncomeCanton = source.TaxableIncomeCanton;
            target.TaxableIncomeFederation = source.TaxableIncomeFederation;
            target.TotalSocialDeductions = source.TotalSocialDeductions;
            target.InvestmentIncome = source.InvestmentIncome;
            target.NetIncome = source.NetIncome;
            target.RebateGe = source.RebateGe;
            target.MovablePropertyIncome = source.MovablePropertyIncome;
            target.SecondIncome = source.SecondIncome;
            target.DiffAmountIncome = source.DiffAmountIncome;
            target.DiffAmountAssets = source.DiffAmountAssets;
            target.PrivilegedDividend = source.PrivilegedDividend;
            target.NetIncomeDeducted = source.NetIncomeDeducted;
        }
    }
}

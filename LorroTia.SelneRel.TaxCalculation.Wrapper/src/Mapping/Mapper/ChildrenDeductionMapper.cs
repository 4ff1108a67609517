/*
 * Turns the VelbeVik ChildrenDeduction, which is a total plus a per-child list, into the wrapper's
 * ChildrenDeduction exchange object. Each child entry is rebuilt as a business-object
 * DeductionChild, with its identifier and its care, social and part deductions copied unchanged.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using VelbeVik.Interface;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// Maps the VelbeVik interface type to the exchange type; both are named ChildrenDeduction,
    /// hence the namespace prefixes.
    /// </summary>
    internal class ChildrenDeductionMapper : Mapper<VelbeVik.Interface.ChildrenDeduction, ExchangeObjects.ChildrenDeduction>
    {
        #region Singleton
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static ChildrenDeductionMapper _instance;

        /// <summary>
        /// Private so that Instance is the only way to obtain the mapper, created on the first
        /// read.
        /// </summary>
        private ChildrenDeductionMapper()
        {
        }

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static ChildrenDeductionMapper Instance
        {
            get { return _instance ?? (_instance = new ChildrenDeductionMapper()); }
        }
        #endregion

        /// <summary>
        /// Performs mapping from <see cref="VelbeVik.Interface.ChildrenDeduction" /> to 
        /// <see cref="ExchangeObjects.ChildrenDeduction" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(VelbeVik.Interface.ChildrenDeduction source, ExchangeObjects.ChildrenDeduction target)
        {
            // Both arguments are required, and a null throws ArgumentNullException before the
            // target changes.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The total is copied from the source and not recalculated from the child entries, so
            // it need not equal their sum.
            target.Total = source.Total;
            // With a null source list, the target's list is left as it was, which may be null. An
            // empty source list gives an empty new list.
            if (source.DeductionChildList != null)
            {
                // A new list is assigned on every call, so entries from an earlier mapping into
                // the same target are replaced, not added to.
                target.DeductionChildList = new List<BusinessObjects.IncomeAsset.DeductionChild>();
                foreach (VelbeVik.Interface.DeductionChild child in source.DeductionChildList)
                {
                    // The per-child values are copied as they are, with no conversion.
                    BusinessObjects.IncomeAsset.DeductionChild targetChild = new BusinessObjects.IncomeAsset.DeductionChild
                                                                             {
                                                                                 Id = child.Id,
                                                                                 CareDeduction = child.CareDeduction,
                                                                                 DeductionPart = child.DeductionPart,
                                                                                 SocialDeduction = child.SocialDeduction
                                                                             };

                    target.DeductionChildList.Add(targetChild);
                }
            }
        }

        /// <summary>
        /// Performs mapping from <see cref="ExchangeObjects.ChildrenDeduction" /> to <see cref="VelbeVik.Interface.ChildrenDeduction" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void Perform(ExchangeObjects.ChildrenDeduction source, VelbeVik.Interface.ChildrenDeduction target)
        {
            throw new NotImplementedException();
        }
    }
}

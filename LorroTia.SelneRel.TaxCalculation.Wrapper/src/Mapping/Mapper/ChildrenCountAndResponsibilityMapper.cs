/*
 * Maps a children count and the parents' responsibility for those children in both directions
 * between the wrapper's ChildrenCountAndResponsibility exchange object and the VelbeVik business
 * object of the same name. Both directions reject null arguments and copy the full and half counts
 * unchanged. They convert the responsibility through ChildrenResponsibilityTypeConverter, the same
 * converter ChildMapper uses for a child's ParentPart.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik.Interface.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// Both types share one name, so each is written with its namespace: the exchange object first,
    /// the VelbeVik business object second.
    /// </summary>
    internal class ChildrenCountAndResponsibilityMapper : Mapper<ExchangeObjects.ChildrenCountAndResponsibility, VelbeVik.Interface.BusinessObjects.ChildrenCountAndResponsibility>
    {
        #region Singleton

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static ChildrenCountAndResponsibilityMapper _instance;

        /// <summary>
        /// Private so that only Instance creates the mapper, lazily on the first read.
        /// </summary>
        private ChildrenCountAndResponsibilityMapper()
        {
        }

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static ChildrenCountAndResponsibilityMapper Instance
        {
            get { return _instance ?? (_instance = new ChildrenCountAndResponsibilityMapper()); }
        }

        #endregion

        /// <summary>
        /// Performs mapping from <see cref="VelbeVik.Interface.BusinessObjects.ChildrenCountAndResponsibility" /> 
        /// to <see cref="ExchangeObjects.ChildrenCountAndResponsibility" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(VelbeVik.Interface.BusinessObjects.ChildrenCountAndResponsibility source, ExchangeObjects.ChildrenCountAndResponsibility target)
        {
            // Throws ArgumentNullException for a null source or target, leaving the target
            // untouched.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // ChildrenCount and ChildrenHalfCount are separate values and are copied as is;
            // nothing here derives one from the other.
            target.ChildrenCount = source.ChildrenCount;
            target.ChildrenHalfCount = source.ChildrenHalfCount;
            // Responsibility is converted rather than assigned, with the converter overload chosen
            // by the VelbeVik enum type.
            target.ChildrenResponsibility = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ChildrenResponsibility);
        }

        /// <summary>
        /// Performs mapping from <see cref="ExchangeObjects.ChildrenCountAndResponsibility" /> 
        /// to <see cref="VelbeVik.Interface.BusinessObjects.ChildrenCountAndResponsibility" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(ExchangeObjects.ChildrenCountAndResponsibility source, VelbeVik.Interface.BusinessObjects.ChildrenCountAndResponsibility target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Reverse copy, field for field the same as the other direction, so a round trip keeps
            // both counts.
            target.ChildrenCount = source.ChildrenCount;
            target.ChildrenHalfCount = source.ChildrenHalfCount;
            target.ChildrenResponsibility = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ChildrenResponsibility);
        }
    }
}

/*
 * Converts a child's details in both directions between the VelbeVik Child business object and the
 * wrapper's ChildParameter exchange object. Both Perform overrides copy the identifier, date of
 * birth and education age as they are. They pass the habitation type and parent part through the
 * ChildrenHabitationTypeConverter and ChildrenResponsibilityTypeConverter singletons, which supply
 * the matching enum for each direction.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik.Interface.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// The first type argument is the VelbeVik Child and the second is the exchange ChildParameter;
    /// each direction has its own Perform override.
    /// </summary>
    internal class ChildMapper : Mapper<Child, ChildParameter>
    {
        #region Singleton

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static ChildMapper _instance;

        /// <summary>
        /// Private so that Instance is the only way to obtain the mapper.
        /// </summary>
        private ChildMapper()
        {
        }

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static ChildMapper Instance
        {
            // Created on the first read and then shared by every caller.
            get { return _instance ?? (_instance = new ChildMapper()); }
        }

        #endregion

        /// <summary>
        /// Performs mapping from <see cref="VelbeVik.Interface.BusinessObjects.Child" /> 
        /// to <see cref="ExchangeObjects.ChildParameter" />
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(Child source, ChildParameter target)
        {
            // Both arguments must be non-null; either null throws ArgumentNullException before any
            // field of the target is written.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The identifier changes name between the two types: Id on Child, ChildId on
            // ChildParameter.
            target.ChildId = source.Id;
            target.DateOfBirth = source.DateOfBirth;
            target.EducationUntilAge = source.EducationUntilAge;
            // These two values pass through their converter singletons instead of being assigned,
            // and the overload is chosen by the source's enum type.
            target.HabitationType = ChildrenHabitationTypeConverter.Instance.Convert(source.HabitationType);
            target.ParentPart = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ParentPart);
        }

        /// <summary>
        /// Performs mapping from <see cref="ExchangeObjects.ChildParameter" /> 
        /// to <see cref="VelbeVik.Interface.BusinessObjects.Child" />
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(ChildParameter source, Child target)
        {
            // The same null rule holds in this direction, and the check runs before any write.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Mirror of the other direction: ChildId goes back into Id and the remaining values
            // map back field for field.
            target.Id = source.ChildId;
            target.DateOfBirth = source.DateOfBirth;
            target.EducationUntilAge = source.EducationUntilAge;
            target.HabitationType = ChildrenHabitationTypeConverter.Instance.Convert(source.HabitationType);
            target.ParentPart = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ParentPart);
        }
    }
}

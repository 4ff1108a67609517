using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Converter;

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
    internal class IncomeDetailThirdPartyChildCareMapper : Mapper<IncomeDetailThirdPartyChildCare, IncomeDetailThirdPartyChildCareEntity>
    {
        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeDetailThirdPartyChildCare source, IncomeDetailThirdPartyChildCareEntity target)
        {
            // Both arguments are checked before any property is written, so a null never leaves
            // the target half-filled.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Id and IncomeDetailId are copied as they are, so the entity keeps the key and the
            // parent link of the business object it came from.
            target.Id = source.Id;
            target.IncomeDetailId = source.IncomeDetailId;
            target.EffectiveCosts = source.EffectiveCosts;
            // Responsibility goes through ChildrenResponsibilityConverter rather than a plain
            // cast. The overload used depends on the argument type, so the matching overload is
            // used in each direction.
            target.Responsibility = ChildrenResponsibilityConverter.Convert(source.Responsibility);
            target.ChildId = source.ChildId;
        }

        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeDetailThirdPartyChildCareEntity source, IncomeDetailThirdPartyChildCare target)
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
            target.IncomeDetailId = source.IncomeDetailId;
            target.EffectiveCosts = source.EffectiveCosts;
            // The same converter is used here as on the write side, so a value keeps its meaning
            // when it is stored and read back.
            target.Responsibility = ChildrenResponsibilityConverter.Convert(source.Responsibility);
            target.ChildId = source.ChildId;
        }
    }
}

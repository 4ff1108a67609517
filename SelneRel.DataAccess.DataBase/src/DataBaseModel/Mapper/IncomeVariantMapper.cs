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
    internal class IncomeVariantMapper : Mapper<IncomeVariant, IncomeVariantEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeVariantEntity source, IncomeVariant target)
        {
            // Both arguments are validated before copying.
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
            // Partnership is nullable; a null column stays null. Any other int is cast to
            // PartnershipType unchecked.
            target.Partnership = (PartnershipType?)source.PartnershipTypeValue;
            // Year and Sequence are copied unchanged.
            target.Year = source.Year;
            target.Description = source.Description;
            target.Sequence = source.Sequence;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeVariant source, IncomeVariantEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // DossierId and FamilyId are copied as they are, so the variant stays attached to the
            // same dossier and family.
            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
            // A null Partnership is stored as a null column.
            target.PartnershipTypeValue = (int?)source.Partnership;
            target.Year = source.Year;
            target.Description = source.Description;
            target.Sequence = source.Sequence;
        }
    }
}

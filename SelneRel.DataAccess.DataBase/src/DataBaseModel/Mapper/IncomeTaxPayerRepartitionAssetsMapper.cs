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
    internal class IncomeTaxPayerRepartitionAssetsMapper : Mapper<IncomeTaxPayerRepartitionAssets, IncomeTaxPayerRepartitionAssetsEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeTaxPayerRepartitionAssetsEntity source, IncomeTaxPayerRepartitionAssets target)
        {
            // Both arguments must be non-null, or an ArgumentNullException is thrown before any
            // copy.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Id and IncomeTaxPayerId tie the row to its taxpayer.
            target.Id = source.Id;
            target.IncomeTaxPayerId = source.IncomeTaxPayerId;
            // PerspectiveOfCanton is passed through unchanged in both directions.
            target.PerspectiveOfCanton = source.PerspectiveOfCanton;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeTaxPayerRepartitionAssets source, IncomeTaxPayerRepartitionAssetsEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // This mirrors the read direction exactly. Both must change together when a field is
            // added.
            target.Id = source.Id;
            target.IncomeTaxPayerId = source.IncomeTaxPayerId;
            target.PerspectiveOfCanton = source.PerspectiveOfCanton;
        }
    }
}

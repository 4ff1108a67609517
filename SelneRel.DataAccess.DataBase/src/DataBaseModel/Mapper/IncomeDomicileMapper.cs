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
    internal class IncomeDomicileMapper : Mapper<IncomeDomicile, IncomeDomicileEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeDomicileEntity source, IncomeDomicile target)
        {
            // Arguments are validated before anything is copied.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.IncomeTaxPayerId = source.IncomeTaxPayerId;
            // DomicileTypeValue is a plain int cast to IncomeDomicileType. The enum's numeric
            // values are what is stored, so reordering or renumbering its members changes the
            // meaning of existing rows.
            target.DomicileType = (IncomeDomicileType)source.DomicileTypeValue;
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.Sequence = source.Sequence;
            target.IsMainTaxDomicile = source.IsMainTaxDomicile;
            // The canton tariff is optional. A null column stays null instead of becoming a
            // default tariff.
            target.TariffCanton = (TariffType?)source.TariffTypeCantonValue;
            target.Description = source.Description;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeDomicile source, IncomeDomicileEntity target)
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
            target.IncomeTaxPayerId = source.IncomeTaxPayerId;
            // The enums are stored as ints, so the mapping depends on the enum members keeping
            // their numeric values.
            target.DomicileTypeValue = (int)source.DomicileType;
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.Sequence = source.Sequence;
            target.IsMainTaxDomicile = source.IsMainTaxDomicile;
            // A null TariffCanton is stored as a null column.
            target.TariffTypeCantonValue = (int?)source.TariffCanton;
            target.Description = source.Description;
        }
    }
}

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
    internal class InheritanceGiftDomicileMapper : Mapper<InheritanceGiftDomicile, InheritanceGiftDomicileEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(InheritanceGiftDomicileEntity source, InheritanceGiftDomicile target)
        {
            // The null checks come before any assignment.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.Description = source.Description;
            target.Sequence = source.Sequence;
            // InheritanceGiftTaxPayerId links the domicile to its taxpayer.
            target.InheritanceGiftTaxPayerId = source.InheritanceGiftTaxPayerId;
            // Canton is nullable here, unlike the income domicile data, where it is always set.
            target.Canton = (CantonType?)source.Canton;
            target.IsRealEstate = source.IsRealEstate;
            target.Municipality = source.Municipality;
            target.IsSelfHabitated = source.IsSelfHabitated;
            // RealestateTransferTaxType is cast without a nullable type, so every row yields a
            // tariff value.
            target.RealestateTransferTaxType = (RealestateSaleTransferTaxTariffType)source.RealestateTransferTaxType;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(InheritanceGiftDomicile source, InheritanceGiftDomicileEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // This must mirror the read direction field by field.
            target.Id = source.Id;
            target.Description = source.Description;
            target.Sequence = source.Sequence;
            target.InheritanceGiftTaxPayerId = source.InheritanceGiftTaxPayerId;
            // A null Canton is stored as a null column.
            target.Canton = (int?)source.Canton;
            target.IsRealEstate = source.IsRealEstate;
            target.Municipality = source.Municipality;
            target.IsSelfHabitated = source.IsSelfHabitated;
            // The transfer tax type is always stored as its int value, so the numbering of
            // RealestateSaleTransferTaxTariffType members must stay stable.
            target.RealestateTransferTaxType = (int)source.RealestateTransferTaxType;
        }
    }
}

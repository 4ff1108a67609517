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
    internal class IncomeDomicileDataMapper : Mapper<DomicileData, IncomeDomicileDataEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeDomicileDataEntity source, DomicileData target)
        {
            // The null checks run before any assignment, so no partial copy happens on bad input.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            // Country is nullable on both sides, so a null column stays null. A number with no
            // matching CountryType member is still cast without any error.
            target.Country = (CountryType?)source.CountryTypeValue;
            // The entity's IncomeDomicileId is the business object's DomicileId; the names differ
            // but this is the same link.
            target.DomicileId = source.IncomeDomicileId;
            // Canton is cast without a nullable type, so every stored row is read back with some
            // CantonType value.
            target.Canton = (CantonType)source.CantonTypeValue;
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;
            target.ParishLeading = source.ParishLeading;
            // The entity property is spelled ParisSecond, and it maps to ParishSecond.
            target.ParishSecond = source.ParisSecond;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(DomicileData source, IncomeDomicileDataEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // This must mirror the read direction field by field, including the renamed DomicileId
            // and ParisSecond.
            target.Id = source.Id;
            target.CountryTypeValue = (int?)source.Country;
            target.IncomeDomicileId = source.DomicileId;
            // The canton is always stored as its int value. No null can be written from this side.
            target.CantonTypeValue = (int)source.Canton;
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;
            target.ParishLeading = source.ParishLeading;
            target.ParisSecond = source.ParishSecond;
        }
    }
}

/*
 * Maps domicile data for a provision between the shared DomicileData business object and its
 * database entity, with one Perform overload per direction. Each overload throws
 * ArgumentNullException for a null source or target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvisionDomicileDataMapper : Mapper<DomicileData, ProvisionDomicileDataEntity>
    {
        protected override void Perform(DomicileData source, ProvisionDomicileDataEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            // The business object's DomicileId is stored in the entity's ProvisionVariantId
            // column, and the reverse overload reads it back from there.
            target.ProvisionVariantId = source.DomicileId;
            target.CantonTypeValue = (int)source.Canton;
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;
            target.ParishLeading = source.ParishLeading;
            target.ParishSecond = source.ParishSecond;
        }
        protected override void Perform(ProvisionDomicileDataEntity source, DomicileData target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.DomicileId = source.ProvisionVariantId;
            target.Canton = (CantonType)source.CantonTypeValue;
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;
            target.ParishLeading = source.ParishLeading;
            target.ParishSecond = source.ParishSecond;
            // The entity carries no country field in this mapping. Country is therefore set to
            // null on every read, and any Country value on the business object is dropped when
            // writing.
            target.Country = null;
        }
    }
}

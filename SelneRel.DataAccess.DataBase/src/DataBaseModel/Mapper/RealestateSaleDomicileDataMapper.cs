/*
 * Maps domicile data for a real estate sale between the shared DomicileData business object and
 * its database entity, with one Perform overload per direction. Each overload throws
 * ArgumentNullException for a null source or target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class RealestateSaleDomicileDataMapper : Mapper<DomicileData, RealestateSaleDomicileDataEntity>
    {
        protected override void Perform(RealestateSaleDomicileDataEntity source, DomicileData target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            // Unlike the provision domicile mapping, this entity keeps a nullable country. Null
            // stays null, and a stored int becomes the CountryType member with that value.
            target.Country = source.CountryTypeValue.HasValue ? (CountryType?)source.CountryTypeValue.Value : null;
            // DomicileId on the business side is stored in the entity's RealestateSaleDomicileId
            // column.
            target.DomicileId = source.RealestateSaleDomicileId;
            // Canton is a non-nullable int here, named Canton rather than CantonTypeValue, and the
            // cast accepts any number.
            target.Canton = (CantonType)source.Canton;
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;
            target.ParishLeading = source.ParishLeading;
            target.ParishSecond = source.ParishSecond;
        }
        protected override void Perform(DomicileData source, RealestateSaleDomicileDataEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.CountryTypeValue = source.Country.HasValue ? (int?)source.Country.Value : null;
            target.RealestateSaleDomicileId = source.DomicileId;
            target.Canton = (int)source.Canton;
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;
            target.ParishLeading = source.ParishLeading;
            target.ParishSecond = source.ParishSecond;
        }
    }
}

/*
 * Maps domicile details for a profit and capital domicile between the DomicileData business object
 * and ProfitCapitalDomicileDataEntity. Enum values are stored on the entity as integers: the
 * country as a nullable int and the canton as a plain int. The parent domicile id is carried
 * across as ProfitCapitalDomicileId.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProfitCapitalDomicileDataMapper : Mapper<DomicileData, ProfitCapitalDomicileDataEntity>
  {


    protected override void Perform (DomicileData source, ProfitCapitalDomicileDataEntity target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      target.Id = source.Id;
      // A null Country stays null; otherwise the enum's underlying number is stored.
      target.CountryTypeValue = source.Country == null ? null : (int?) source.Country;
      target.ProfitCapitalDomicileId = source.DomicileId;
      target.CantonTypeValue = (int) source.Canton;
      target.Municipality = source.Municipality;
      target.ZipCode = source.ZipCode;
      target.City = source.City;
      target.ParishLeading = source.ParishLeading;
      // The business ParishSecond is kept in the entity property ParisSecond.
      target.ParisSecond = source.ParishSecond;
    }




    protected override void Perform (ProfitCapitalDomicileDataEntity source, DomicileData target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      target.Id = source.Id;
      target.Country = source.CountryTypeValue == null ? null : (CountryType?) source.CountryTypeValue;
      target.DomicileId = source.ProfitCapitalDomicileId;
      // Casting an int to CantonType checks nothing, so an undefined stored number yields an
      // undefined enum value instead of an error.
      target.Canton = (CantonType) source.CantonTypeValue;
      target.Municipality = source.Municipality;
      target.ZipCode = source.ZipCode;
      target.City = source.City;
      target.ParishLeading = source.ParishLeading;
      target.ParishSecond = source.ParisSecond;
    }
  }
}

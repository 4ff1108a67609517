/*
 * Maps domicile details for a ProvidenceCapital domicile between DomicileData and
 * ProvidenceCapitalDomicileDataEntity; ProfitCapitalDomicileDataMapper maps the same business type
 * to its own entity. Country is a nullable int on the entity and Canton a plain int. The parent
 * domicile id is stored as ProvidencecapitalDomicileId.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProvidenceCapitalDomicileDataMapper :
    Mapper<DomicileData, ProvidenceCapitalDomicileDataEntity>
  {


    protected override void Perform (ProvidenceCapitalDomicileDataEntity source, DomicileData target)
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
      // The entity's ProvidencecapitalDomicileId goes into the general DomicileId of DomicileData.
      target.DomicileId = source.ProvidencecapitalDomicileId;
      // An unchecked cast: any stored int becomes a CantonType, whether or not it is a defined
      // member.
      target.Canton = (CantonType) source.CantonTypeValue;
      target.Municipality = source.Municipality;
      target.ZipCode = source.ZipCode;
      target.City = source.City;
      target.ParishLeading = source.ParishLeading;
      target.ParishSecond = source.ParisSecond;
    }




    protected override void Perform (DomicileData source, ProvidenceCapitalDomicileDataEntity target)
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
      target.CountryTypeValue = source.Country == null ? null : (int?) source.Country;
      target.ProvidencecapitalDomicileId = source.DomicileId;
      target.CantonTypeValue = (int) source.Canton;
      target.Municipality = source.Municipality;
      target.ZipCode = source.ZipCode;
      target.City = source.City;
      target.ParishLeading = source.ParishLeading;
      // ParishSecond is kept in the entity property ParisSecond.
      target.ParisSecond = source.ParishSecond;
    }
  }
}

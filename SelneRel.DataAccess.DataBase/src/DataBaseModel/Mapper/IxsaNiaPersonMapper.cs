/*
 * Copies a ROI person between Providence3ARoiPerson and IxsaNiaPersonEntity: Id,
 * PersonDescription, DateOfBirth, Gender and the id of the owning variant. Neither Perform
 * override converts a value, and each throws ArgumentNullException for a null source or target
 * before any field is set.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class IxsaNiaPersonMapper :
    Mapper<Providence3ARoiPerson, IxsaNiaPersonEntity>
  {


    protected override void Perform (Providence3ARoiPerson source, IxsaNiaPersonEntity target)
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
      target.PersonDescription = source.PersonDescription;
      target.DateOfBirth = source.DateOfBirth;
      target.Gender = source.Gender;
      target.Providence3ARoiVariantId = source.Providence3ARoiVariantId;
    }




    /// <summary>
    /// Entity to business direction, the exact reverse of the override above.
    /// </summary>
    protected override void Perform (IxsaNiaPersonEntity source, Providence3ARoiPerson target)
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
      target.PersonDescription = source.PersonDescription;
      target.DateOfBirth = source.DateOfBirth;
      target.Gender = source.Gender;
      target.Providence3ARoiVariantId = source.Providence3ARoiVariantId;
    }
  }
}

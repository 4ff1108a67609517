/*
 * Copies the five fields of a capital payment (Id, Sequence, Year, Capital and the owning person
 * id) between the Providence3ARoiCapitalPayment business object and the
 * IxsaNiaCapitalPaymentEntity row, with one Perform override for each direction. Both overrides
 * reject a null source or target before writing, so a target is never partly filled on null input.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class IxsaNiaCapitalPaymentMapper :
    Mapper<Providence3ARoiCapitalPayment, IxsaNiaCapitalPaymentEntity>
  {


    /// <summary>
    /// Entity to business direction; every value is assigned as it stands, with no conversion.
    /// </summary>
    protected override void Perform (IxsaNiaCapitalPaymentEntity source,
                                     Providence3ARoiCapitalPayment target)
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
      target.Sequence = source.Sequence;
      target.Year = source.Year;
      target.Capital = source.Capital;
      target.Providence3ARoiPersonId = source.Providence3ARoiPersonId;
    }




    protected override void Perform (Providence3ARoiCapitalPayment source,
                                     IxsaNiaCapitalPaymentEntity target)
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
      target.Sequence = source.Sequence;
      target.Year = source.Year;
      target.Capital = source.Capital;
      target.Providence3ARoiPersonId = source.Providence3ARoiPersonId;
    }
  }
}

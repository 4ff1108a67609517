/*
 * Maps a ROI variant between Providence3ARoiVariant and IxsaNiaVariantEntity. Id, Description,
 * DossierId and Sequence are copied directly, while the links to an income variant and an income
 * tax payer are stored on the entity as nullable ids.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class IxsaNiaVariantMapper :
    Mapper<Providence3ARoiVariant, IxsaNiaVariantEntity>
  {


    protected override void Perform (Providence3ARoiVariant source, IxsaNiaVariantEntity target)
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
      target.Description = source.Description;
      target.DossierId = source.DossierId;
      target.Sequence = source.Sequence;
      // The id is read from the IncomeVariant object, not from the business IncomeVariantId, so a
      // missing object stores null; the tax payer link below follows the same rule.
      target.IncomeVariantId = source.IncomeVariant == null ? (int?) null : source.IncomeVariant.Id;
      target.IncomeTaxPayerId = source.IncomeTaxPayer == null ? (int?) null : source.IncomeTaxPayer.Id;
    }




    protected override void Perform (IxsaNiaVariantEntity source, Providence3ARoiVariant target)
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
      target.Description = source.Description;
      target.DossierId = source.DossierId;
      target.Sequence = source.Sequence;
      // Only the ids are set here; this method does not assign the linked IncomeVariant or
      // IncomeTaxPayer objects.
      target.IncomeVariantId = source.IncomeVariantId;
      target.IncomeTaxPayerId = source.IncomeTaxPayerId;
    }
  }
}

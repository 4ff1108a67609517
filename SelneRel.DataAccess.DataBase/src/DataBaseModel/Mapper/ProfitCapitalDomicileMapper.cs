/*
 * Copies a profit and capital domicile between ProfitCapitalDomicile and
 * ProfitCapitalDomicileEntity: its type, start and end dates, main tax domicile flag, owning tax
 * payer id, sequence and id. The domicile type is the only converted field. It is held as an int
 * on the entity and as LegalBodyDomicileType on the business object.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProfitCapitalDomicileMapper : Mapper<ProfitCapitalDomicile, ProfitCapitalDomicileEntity>
  {


    protected override void Perform (ProfitCapitalDomicile source, ProfitCapitalDomicileEntity target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      // Stores the enum's underlying number.
      target.DomicileType = (int) source.DomicileType;
      target.EndDate = source.EndDate;
      target.Id = source.Id;
      target.IsMainTaxDomicile = source.IsMainTaxDomicile;
      target.ProfitCapitalTaxPayerId = source.ProfitCapitalTaxPayerId;
      target.Sequence = source.Sequence;
      target.StartDate = source.StartDate;
    }




    protected override void Perform (ProfitCapitalDomicileEntity source, ProfitCapitalDomicile target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      // The cast does not check that the number is a defined LegalBodyDomicileType member.
      target.DomicileType = (LegalBodyDomicileType) source.DomicileType;
      target.EndDate = source.EndDate;
      target.Id = source.Id;
      target.IsMainTaxDomicile = source.IsMainTaxDomicile;
      target.ProfitCapitalTaxPayerId = source.ProfitCapitalTaxPayerId;
      target.Sequence = source.Sequence;
      target.StartDate = source.StartDate;
    }
  }
}

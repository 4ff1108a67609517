/*
 * Copies a profit and capital variant between ProfitCapitalVariant and ProfitCapitalVariantEntity:
 * Description, DossierId, EnterpriseId, Id, Sequence and Year. Both directions assign the same six
 * properties without conversion. Each throws ArgumentNullException for a null source or target
 * before writing to the other argument.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProfitCapitalVariantMapper : Mapper<ProfitCapitalVariant, ProfitCapitalVariantEntity>
  {
    protected override void Perform (ProfitCapitalVariant source, ProfitCapitalVariantEntity target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      target.Description = source.Description;
      target.DossierId = source.DossierId;
      target.EnterpriseId = source.EnterpriseId;
      target.Id = source.Id;
      target.Sequence = source.Sequence;
      target.Year = source.Year;
    }




    /// <summary>
    /// Reverse of the override above, with the same null checks and the same six assignments.
    /// </summary>
    protected override void Perform (ProfitCapitalVariantEntity source, ProfitCapitalVariant target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      target.Description = source.Description;
      target.DossierId = source.DossierId;
      target.EnterpriseId = source.EnterpriseId;
      target.Id = source.Id;
      target.Sequence = source.Sequence;
      target.Year = source.Year;
    }
  }
}

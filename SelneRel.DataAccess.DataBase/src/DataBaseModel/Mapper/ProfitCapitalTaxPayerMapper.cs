/*
 * Maps a profit and capital tax payer between ProfitCapitalTaxPayer and
 * ProfitCapitalTaxPayerEntity. Description, Sequence, Id, the owning variant id and IsIdealPurpose
 * are copied directly. LegalForm is a nullable LegalFormType on the business side and a nullable
 * int on the entity.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProfitCapitalTaxPayerMapper : Mapper<ProfitCapitalTaxPayer, ProfitCapitalTaxPayerEntity>
  {


    protected override void Perform (ProfitCapitalTaxPayer source, ProfitCapitalTaxPayerEntity target)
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
      target.Sequence = source.Sequence;
      target.Id = source.Id;
      // Null stays null, so a tax payer without a legal form still has none after a round trip.
      target.LegalForm = source.LegalForm == null ? null : (int?) source.LegalForm;
      target.ProfitCapitalVariantId = source.ProfitCapitalVariantId;
      target.IsIdealPurpose = source.IsIdealPurpose;
    }



    protected override void Perform (ProfitCapitalTaxPayerEntity source, ProfitCapitalTaxPayer target)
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
      target.Sequence = source.Sequence;
      target.Id = source.Id;
      // Any non-null number becomes a LegalFormType, whether or not it is a defined member.
      target.LegalForm = source.LegalForm == null ? null : (LegalFormType?) source.LegalForm;
      target.ProfitCapitalVariantId = source.ProfitCapitalVariantId;
      target.IsIdealPurpose = source.IsIdealPurpose;
    }
  }
}

/*
 * Copies the figures of a tax reform and OASI financing record for one profit and capital domicile
 * between ProfitCapitalTaxReformOasiFinancing and its entity. All fields pass across unchanged
 * except GrossProfitPatentbox. The entity may hold that field as null, but the business object
 * receives it as a plain value.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProfitCapitalTaxReformOasiFinancingMapper :
    Mapper<ProfitCapitalTaxReformOasiFinancing, ProfitCapitalTaxReformOasiFinancingEntity>
  {
    protected override void Perform (ProfitCapitalTaxReformOasiFinancing source,
                                     ProfitCapitalTaxReformOasiFinancingEntity target)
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
      // Copied as it stands; unlike the read direction below, no default is substituted here.
      target.GrossProfitPatentbox = source.GrossProfitPatentbox;
      target.ReleaseHiddenReserves = source.ReleaseHiddenReserves;
      target.OffsettingEntry = source.OffsettingEntry;
      target.TotalResearchDevelopment = source.TotalResearchDevelopment;
      target.AdditionalTaxableCapitalHiddenReserves = source.AdditionalTaxableCapitalHiddenReserves;
      target.ResearchDevelopment = source.ResearchDevelopment;
      target.DeductionSelfFinancing = source.DeductionSelfFinancing;
      target.ProfitCapitalDomicileId = source.ProfitCapitalDomicileId;
    }




    protected override void Perform (ProfitCapitalTaxReformOasiFinancingEntity source,
                                     ProfitCapitalTaxReformOasiFinancing target)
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
      // GetValueOrDefault turns a stored null into the default of the underlying type, which is
      // zero for a number. A record read with no gross profit and then saved again therefore holds
      // that default rather than null: null is read as 0 and written back as 0.
      target.GrossProfitPatentbox = source.GrossProfitPatentbox.GetValueOrDefault ();
      target.ReleaseHiddenReserves = source.ReleaseHiddenReserves;
      target.OffsettingEntry = source.OffsettingEntry;
      target.TotalResearchDevelopment = source.TotalResearchDevelopment;
      target.AdditionalTaxableCapitalHiddenReserves = source.AdditionalTaxableCapitalHiddenReserves;
      target.ResearchDevelopment = source.ResearchDevelopment;
      target.DeductionSelfFinancing = source.DeductionSelfFinancing;
      target.ProfitCapitalDomicileId = source.ProfitCapitalDomicileId;
    }
  }
}

/*
 * Copies the taxable values computed for one profit and capital domicile between
 * ProfitCapitalTaxableValue and ProfitCapitalTaxableValuesEntity. The record carries taxable
 * capital and profit for canton and federation, participation rates, rate definitions, a
 * proportional capital, a real estate value and next year's dividend, and it is keyed by
 * ProfitCapitalDomicileId. Both Perform overrides copy the same seventeen properties in the same
 * order without any conversion. A field added to only one direction is lost on a round trip.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProfitCapitalTaxableValuesMapper : Mapper<ProfitCapitalTaxableValue, ProfitCapitalTaxableValuesEntity>
  {


    protected override void Perform (ProfitCapitalTaxableValue source, ProfitCapitalTaxableValuesEntity target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      // The list matches the reverse override line for line, which makes a field missing from one
      // side easy to spot.
      target.CapitalTaxable = source.CapitalTaxable;
      target.Id = source.Id;
      target.ParticipationRateCanton = source.ParticipationRateCanton;
      target.ParticipationRateCapital = source.ParticipationRateCapital;
      target.ParticipationRateFederation = source.ParticipationRateFederation;
      // Links these values to their domicile row.
      target.ProfitCapitalDomicileId = source.ProfitCapitalDomicileId;
      target.ProportionalCapital = source.ProportionalCapital;
      target.RatedefCapital = source.RatedefCapital;
      target.RatedefProfitCanton = source.RatedefProfitCanton;
      target.RatedefProfitCantonRegular = source.RatedefProfitCantonRegular;
      target.RatedefProfitFederation = source.RatedefProfitFederation;
      target.RealEstatesValue = source.RealEstatesValue;
      target.DividendNextYear = source.DividendNextYear;
      target.TaxableProfitCanton = source.TaxableProfitCanton;
      target.TaxableProfitCantonRegular = source.TaxableProfitCantonRegular;
      target.TaxableProfitSpecialRateCanton = source.TaxableProfitSpecialRateCanton;
      target.TaxableProfitFederation = source.TaxableProfitFederation;
    }




    protected override void Perform (ProfitCapitalTaxableValuesEntity source, ProfitCapitalTaxableValue target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      // Entity to business, the mirror of the list above.
      target.CapitalTaxable = source.CapitalTaxable;
      target.Id = source.Id;
      target.ParticipationRateCanton = source.ParticipationRateCanton;
      target.ParticipationRateCapital = source.ParticipationRateCapital;
      target.ParticipationRateFederation = source.ParticipationRateFederation;
      target.ProfitCapitalDomicileId = source.ProfitCapitalDomicileId;
      target.ProportionalCapital = source.ProportionalCapital;
      target.RatedefCapital = source.RatedefCapital;
      target.RatedefProfitCanton = source.RatedefProfitCanton;
      target.RatedefProfitCantonRegular = source.RatedefProfitCantonRegular;
      target.RatedefProfitFederation = source.RatedefProfitFederation;
      target.RealEstatesValue = source.RealEstatesValue;
      target.DividendNextYear = source.DividendNextYear;
      target.TaxableProfitCanton = source.TaxableProfitCanton;
      target.TaxableProfitCantonRegular = source.TaxableProfitCantonRegular;
      target.TaxableProfitSpecialRateCanton = source.TaxableProfitSpecialRateCanton;
      target.TaxableProfitFederation = source.TaxableProfitFederation;
    }
  }
}

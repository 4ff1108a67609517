/*
 * Copies profit and capital detail figures between ProfitCapitalDetail and
 * ProfitCapitalDetailsEntity, with the business-to-entity override first. Both overrides throw
 * ArgumentNullException for a null source or target. They then copy the same set of properties
 * under identical names, with no casts or calculation. Many figures come in canton and federation
 * pairs, and each half of a pair is a separate assignment.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class ProfitCapitalDetailsMapper : Mapper<ProfitCapitalDetail, ProfitCapitalDetailsEntity>
    {
        /// <summary>
        /// Writes the business figures into an entity the caller supplies. Properties not assigned
        /// below keep whatever the entity held before.
        /// </summary>
        protected override void Perform(ProfitCapitalDetail source, ProfitCapitalDetailsEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            //copy values
            target.AdditionsCanton = source.AdditionsCanton;
            // Canton and federation values are never derived from each other here. An
            // AdditionsCanton of 100 and an AdditionsFederation of 80 stay 100 and 80 after the
            // copy.
            target.AdditionsFederation = source.AdditionsFederation;
            target.BookedTaxesCanton = source.BookedTaxesCanton;
            target.BookedTaxesFederation = source.BookedTaxesFederation;
            target.Capital = source.Capital;
            target.CapitalPaidIn = source.CapitalPaidIn;
            target.DeductionsCanton = source.DeductionsCanton;
            target.DeductionsFederation = source.DeductionsFederation;
            // Id is set among the figures rather than first. No line here reads a property that
            // another line writes.
            target.Id = source.Id;
            target.LossCarriedForwardCantonTotal = source.LossCarriedForwardCantonTotal;
            target.LossCarriedForwardTotalFederation = source.LossCarriedForwardTotalFederation;
            target.NetParticipationCanton = source.NetParticipationCanton;
            target.NetParticipationCapital = source.NetParticipationCapital;
            target.NetParticipationFederation = source.NetParticipationFederation;
            target.OwnersEquityHidden = source.OwnersEquityHidden;
            target.ProfitAppropriation = source.ProfitAppropriation;
            target.ProfitAppropriationCurrentYear = source.ProfitAppropriationCurrentYear;
            target.ProfitCanton = source.ProfitCanton;
            target.ProfitRealestatesCanton = source.ProfitRealestatesCanton;
            target.ProfitRealestatesFederation = source.ProfitRealestatesFederation;
            target.CapitalRealestates = source.CapitalRealestates;
            // ProfitCapitalDomicileId is copied unchanged, so the row keeps the same domicile
            // reference after a round trip.
            target.ProfitCapitalDomicileId = source.ProfitCapitalDomicileId;
            target.ProfitFederation = source.ProfitFederation;
            target.TaxProvisionsCanton = source.TaxProvisionsCanton;
            target.TaxProvisionsFederation = source.TaxProvisionsFederation;
            target.TaxedHiddenReserves = source.TaxedHiddenReserves;
            // ProfitSpecialRateCanton has no federation counterpart in this list, unlike most
            // canton figures.
            target.ProfitSpecialRateCanton = source.ProfitSpecialRateCanton;

        }

        /// <summary>
        /// Reverse direction, filling a ProfitCapitalDetail from an entity. Its assignment list
        /// matches the one above line for line, and a property added to one must be added to the
        /// other.
        /// </summary>
        protected override void Perform(ProfitCapitalDetailsEntity source, ProfitCapitalDetail target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            //copy values
            target.AdditionsCanton = source.AdditionsCanton;
            target.AdditionsFederation = source.AdditionsFederation;
            target.BookedTaxesCanton = source.BookedTaxesCanton;
            target.BookedTaxesFederation = source.BookedTaxesFederation;
            target.Capital = source.Capital;
            target.CapitalPaidIn = source.CapitalPaidIn;
            target.DeductionsCanton = source.DeductionsCanton;
            target.DeductionsFederation = source.DeductionsFederation;
            target.Id = source.Id;
            target.LossCarriedForwardCantonTotal = source.LossCarriedForwardCantonTotal;
            target.LossCarriedForwardTotalFederation = source.LossCarriedForwardTotalFederation;
            target.NetParticipationCanton = source.NetParticipationCanton;
            target.NetParticipationCapital = source.NetParticipationCapital;
            target.NetParticipationFederation = source.NetParticipationFederation;
            target.OwnersEquityHidden = source.OwnersEquityHidden;
            target.ProfitAppropriation = source.ProfitAppropriation;
            target.ProfitAppropriationCurrentYear = source.ProfitAppropriationCurrentYear;
            target.ProfitCanton = source.ProfitCanton;
            target.ProfitRealestatesCanton = source.ProfitRealestatesCanton;
            target.ProfitRealestatesFederation = source.ProfitRealestatesFederation;
            target.CapitalRealestates = source.CapitalRealestates;
            target.ProfitCapitalDomicileId = source.ProfitCapitalDomicileId;
            target.ProfitFederation = source.ProfitFederation;
            target.TaxProvisionsCanton = source.TaxProvisionsCanton;
            target.TaxProvisionsFederation = source.TaxProvisionsFederation;
            target.TaxedHiddenReserves = source.TaxedHiddenReserves;
            // This is the last of the copied figures; with it, the two directions cover the same
            // properties.
            target.ProfitSpecialRateCanton = source.ProfitSpecialRateCanton;
        }
    }
}

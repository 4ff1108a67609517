/*
 * Copies taxable and rate-defining amounts between the business object and its database entity,
 * with one Perform overload per direction. Every field, including the domicile link, has the same
 * name on both sides and is assigned without conversion. The two overloads must therefore list the
 * same fields to keep a round trip lossless. Each overload throws ArgumentNullException for a null
 * source or target before touching the target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvidenceCapitalTaxableValueMapper : Mapper<ProvidenceCapitalTaxableValue, ProvidenceCapitalTaxableValueEntity>
    {
        protected override void Perform(ProvidenceCapitalTaxableValueEntity source, ProvidenceCapitalTaxableValue target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvidencecapitalDomicileId = source.ProvidencecapitalDomicileId;
            // The eight amounts form a grid of canton or federal crossed with leading or second,
            // once as rate-defining values and once as taxable values. A field added to one
            // overload but not the other would not carry across a round trip.
            target.RatedefCantonLeading = source.RatedefCantonLeading;
            target.RatedefCantonSecond = source.RatedefCantonSecond;
            target.RatedefFederalLeading = source.RatedefFederalLeading;
            target.RatedefFederalSecond = source.RatedefFederalSecond;
            target.TaxableCantonLeading = source.TaxableCantonLeading;
            target.TaxableCantonSecond = source.TaxableCantonSecond;
            target.TaxableFederalLeading = source.TaxableFederalLeading;
            target.TaxableFederalSecond = source.TaxableFederalSecond;

        }
        protected override void Perform(ProvidenceCapitalTaxableValue source, ProvidenceCapitalTaxableValueEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvidencecapitalDomicileId = source.ProvidencecapitalDomicileId;
            target.RatedefCantonLeading = source.RatedefCantonLeading;
            target.RatedefCantonSecond = source.RatedefCantonSecond;
            target.RatedefFederalLeading = source.RatedefFederalLeading;
            target.RatedefFederalSecond = source.RatedefFederalSecond;
            target.TaxableCantonLeading = source.TaxableCantonLeading;
            target.TaxableCantonSecond = source.TaxableCantonSecond;
            target.TaxableFederalLeading = source.TaxableFederalLeading;
            target.TaxableFederalSecond = source.TaxableFederalSecond;
        }
    }
}

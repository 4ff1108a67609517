/*
 * Copies equity capital figures for a self-employed record between
 * OasiSelfEmployedEquityCapitalEntity and OasiSelfEmployedEquityCapital, with one Perform override
 * per direction. Both write the same six properties under identical names, after checking that
 * neither argument is null.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class OasiSelfEmployedEquityCapitalMapper : Mapper<OasiSelfEmployedEquityCapital, OasiSelfEmployedEquityCapitalEntity>
    {
        protected override void Perform(OasiSelfEmployedEquityCapitalEntity source, OasiSelfEmployedEquityCapital target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            // OasiSelfEmployedId links the row to its owning self-employed record and is copied as
            // is, so the link survives a round trip.
            target.OasiSelfEmployedId = source.OasiSelfEmployedId;
            target.BookValueRealEstates = source.BookValueRealEstates;
            target.EquityCapitalBalance = source.EquityCapitalBalance;
            target.MortgageAmount = source.MortgageAmount;
            target.TaxValueRealEstates = source.TaxValueRealEstates;
        }

        /// <summary>
        /// Reverse direction. A property added to one override must be added to the other as well,
        /// or it is lost when data goes through both.
        /// </summary>
        protected override void Perform(OasiSelfEmployedEquityCapital source, OasiSelfEmployedEquityCapitalEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            target.OasiSelfEmployedId = source.OasiSelfEmployedId;
            target.BookValueRealEstates = source.BookValueRealEstates;
            target.EquityCapitalBalance = source.EquityCapitalBalance;
            target.MortgageAmount = source.MortgageAmount;
            target.TaxValueRealEstates = source.TaxValueRealEstates;
        }
    }
}

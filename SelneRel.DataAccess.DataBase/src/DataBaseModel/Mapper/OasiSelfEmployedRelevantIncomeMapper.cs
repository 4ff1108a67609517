/*
 * Copies income figures for a self-employed record between OasiSelfEmployedRelevantIncomeEntity
 * and OasiSelfEmployedRelevantIncome in both directions. Each Perform override first throws
 * ArgumentNullException for a null source or target. It then copies every listed property under
 * the same name without conversion, so each pair of same-named properties must have assignable
 * types.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class OasiSelfEmployedRelevantIncomeMapper : Mapper<OasiSelfEmployedRelevantIncome, OasiSelfEmployedRelevantIncomeEntity>
    {
        protected override void Perform(OasiSelfEmployedRelevantIncomeEntity source, OasiSelfEmployedRelevantIncome target)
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
            // OasiSelfEmployedId ties this income row to its parent record; it is the same key the
            // equity capital mapper carries.
            target.OasiSelfEmployedId = source.OasiSelfEmployedId;
            target.FamilyAllowances = source.FamilyAllowances;
            target.LobPurchases = source.LobPurchases;
            target.MortgageInterests = source.MortgageInterests;
            target.NetProfit = source.NetProfit;
            target.OtherWages = source.OtherWages;
            target.OwnersWage = source.OwnersWage;
            target.PrivateShared = source.PrivateShared;
        }

        protected override void Perform(OasiSelfEmployedRelevantIncome source, OasiSelfEmployedRelevantIncomeEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // These are the same nine properties as the other direction, in the same order, which
            // keeps a side-by-side comparison of the two lists simple.
            target.Id = source.Id;
            target.OasiSelfEmployedId = source.OasiSelfEmployedId;
            target.FamilyAllowances = source.FamilyAllowances;
            target.LobPurchases = source.LobPurchases;
            target.MortgageInterests = source.MortgageInterests;
            target.NetProfit = source.NetProfit;
            target.OtherWages = source.OtherWages;
            target.OwnersWage = source.OwnersWage;
            target.PrivateShared = source.PrivateShared;
        }
    }
}

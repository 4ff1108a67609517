/*
 * Copies a real estate investment (its amount, its date and its link to a sale taxable value
 * record) between the business object and the database entity in both directions. Each Perform
 * overload throws ArgumentNullException on a null source or target. It then writes the four fields
 * onto the supplied target, so no new object is created.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class RealestateInvestmentMapper : Mapper<RealestateInvestment, RealestateInvestmentEntity>
    {
        protected override void Perform(RealestateInvestmentEntity source, RealestateInvestment target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Amount = source.Amount;
            target.Date = source.Date;
            target.RealestateSaleTaxableValueId = source.RealestateSaleTaxableValueId;
        }
        protected override void Perform(RealestateInvestment source, RealestateInvestmentEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Amount = source.Amount;
            target.Date = source.Date;
            target.RealestateSaleTaxableValueId = source.RealestateSaleTaxableValueId;
        }
    }
}

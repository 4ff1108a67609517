/*
 * Copies pension and income-component amounts between OasiNonGainfulCalculatorPensionEntity and
 * OasiNonGainfulPension, with one Perform override per direction. Most properties share a name on
 * both sides, but two are renamed on the way. The parent link is OasiNonGainfulCalculatorId on the
 * entity and OasiNonGainfulId on the business object, and Total on the business object is held as
 * TotalValueOverridden on the entity.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class OasiNonGainfulCalculatorPensionMapper : Mapper<OasiNonGainfulPension, OasiNonGainfulCalculatorPensionEntity>
    {
        protected override void Perform(OasiNonGainfulCalculatorPensionEntity source, OasiNonGainfulPension target)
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
            // This is the renamed link to the parent calculator record. The reverse Perform writes
            // it back to OasiNonGainfulCalculatorId, so the two lines must change together.
            target.OasiNonGainfulId = source.OasiNonGainfulCalculatorId;
            target.PensionsDependentChildren = source.PensionsDependentChildren;
            target.Alimonies = source.Alimonies;
            target.BusinessIncomeOutsideCh = source.BusinessIncomeOutsideCh;
            target.DailyAllowancesSichnessAccident = source.DailyAllowancesSichnessAccident;
            target.Pensions = source.Pensions;
            target.RegularAllocation = source.RegularAllocation;
            target.RentValueApptFreeOfCharge = source.RentValueApptFreeOfCharge;
            target.Scholarships = source.Scholarships;
            target.StopGapAnnuity = source.StopGapAnnuity;
            target.UnemploymentBenefits = source.UnemploymentBenefits;
            // Total is read straight from the stored TotalValueOverridden value, not summed from
            // the amounts above. A stored value of 500 therefore gives Total 500 whatever the
            // component amounts are.
            target.Total = source.TotalValueOverridden;
        }

        protected override void Perform(OasiNonGainfulPension source, OasiNonGainfulCalculatorPensionEntity target)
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
            target.OasiNonGainfulCalculatorId = source.OasiNonGainfulId;
            target.PensionsDependentChildren = source.PensionsDependentChildren;
            target.Alimonies = source.Alimonies;
            target.BusinessIncomeOutsideCh = source.BusinessIncomeOutsideCh;
            target.DailyAllowancesSichnessAccident = source.DailyAllowancesSichnessAccident;
            target.Pensions = source.Pensions;
            target.RegularAllocation = source.RegularAllocation;
            target.RentValueApptFreeOfCharge = source.RentValueApptFreeOfCharge;
            target.Scholarships = source.Scholarships;
            target.StopGapAnnuity = source.StopGapAnnuity;
            target.UnemploymentBenefits = source.UnemploymentBenefits;
            // The business Total is written into TotalValueOverridden, the counterpart of the
            // assignment in the other direction.
            target.TotalValueOverridden = source.Total;
        }
    }
}

/*
 * Copies the three identifying values of a LifeAnnuityWithdrawalPlanCalculator, its own Id plus
 * the DossierId and FamilyId keys, between the business object and its database entity. Each
 * Perform overload handles one direction and writes into a target supplied by the caller.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LifeAnnuityWithdrawalPlanCalculatorMapper : Mapper<LifeAnnuityWithdrawalPlanCalculator, LifeAnnuityWithdrawalPlanCalculatorEntity>
    {
        protected override void Perform(LifeAnnuityWithdrawalPlanCalculatorEntity source, LifeAnnuityWithdrawalPlanCalculator target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");
            
            // Only keys are carried; no other calculator data passes through this mapper.
            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
        }

        protected override void Perform(LifeAnnuityWithdrawalPlanCalculator source, LifeAnnuityWithdrawalPlanCalculatorEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");
            
            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
        }
    }
}

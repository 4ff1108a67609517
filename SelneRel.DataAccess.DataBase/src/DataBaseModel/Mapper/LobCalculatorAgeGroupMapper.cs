/*
 * Copies a LobCalculatorAgeGroup, meaning its Id, its parent plan-definition key, a Rate and a
 * StartAge, between the business object and its database entity, one Perform overload for each
 * direction.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobCalculatorAgeGroupMapper : Mapper<LobCalculatorAgeGroup, LobCalculatorAgeGroupEntity>
    {
        protected override void Perform(LobCalculatorAgeGroupEntity source, LobCalculatorAgeGroup target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // Rate and StartAge are assigned as stored, with no check on their range or order
            // against other age groups.
            target.Id = source.Id;
            target.LobCalculatorPlanDefinitionId = source.LobCalculatorPlanDefinitionId;
            target.Rate = source.Rate;
            target.StartAge = source.StartAge;
        }

        protected override void Perform(LobCalculatorAgeGroup source, LobCalculatorAgeGroupEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.LobCalculatorPlanDefinitionId = source.LobCalculatorPlanDefinitionId;
            target.Rate = source.Rate;
            target.StartAge = source.StartAge;
        }
    }
}

/*
 * Copies a LobCalculator's Id, its DossierId and FamilyId keys and its IsLight flag between the
 * business object and its database entity, one Perform overload per direction.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobCalculatorMapper : Mapper<LobCalculator, LobCalculatorEntity>
    {
        protected override void Perform(LobCalculatorEntity source, LobCalculator target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
            target.IsLight = source.IsLight;
        }

        protected override void Perform(LobCalculator source, LobCalculatorEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.FamilyId = source.FamilyId;
            target.IsLight = source.IsLight;
        }
    }
}

/*
 * Copies a LOB purchase entry (Id, owning LobPlanId, Purchase amount and a FromYear–ToYear span)
 * between the business object and its database entity. Each direction first throws
 * ArgumentNullException on a null argument and then assigns the five values unchanged.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobPurchaseEntryMapper : Mapper<LobPurchaseEntry, LobPurchaseEntryEntity>
    {
        protected override void Perform(LobPurchaseEntryEntity source, LobPurchaseEntry target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.LobPlanId = source.LobPlanId;
            target.Purchase = source.Purchase;
            // The years are copied as they are. Nothing here checks that FromYear is not later
            // than ToYear, so a span such as 2030 to 2025 is stored and read back unchanged.
            target.FromYear = source.FromYear;
            target.ToYear = source.ToYear;
        }


        protected override void Perform(LobPurchaseEntry source, LobPurchaseEntryEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.LobPlanId = source.LobPlanId;
            target.Purchase = source.Purchase;
            target.FromYear = source.FromYear;
            target.ToYear = source.ToYear;
        }
    }
}

/*
 * Copies a LOB withdrawal entry (Id, owning LobPlanId, Withdrawal amount and WithdrawalDate)
 * between the business object and its database entity. Both overrides reject a null argument with
 * ArgumentNullException before writing anything and then copy the four values one to one.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobWithdrawalEntryMapper : Mapper<LobWithdrawalEntry, LobWithdrawalEntryEntity>
    {
        protected override void Perform(LobWithdrawalEntryEntity source, LobWithdrawalEntry target)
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
            target.Withdrawal = source.Withdrawal;
            // The date is assigned directly. No conversion between time zones or kinds takes place
            // in either direction.
            target.WithdrawalDate = source.WithdrawalDate;
        }


        protected override void Perform(LobWithdrawalEntry source, LobWithdrawalEntryEntity target)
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
            target.Withdrawal = source.Withdrawal;
            target.WithdrawalDate = source.WithdrawalDate;
        }
    }
}

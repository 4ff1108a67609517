/*
 * Copies a capital payment record field by field between the business object and its database
 * entity, in both directions. Each Perform overload rejects a null source or target with
 * ArgumentNullException before writing anything. It then overwrites the fields of the supplied
 * target in place rather than building a new object.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvidenceCapitalPaymentMapper : Mapper<ProvidenceCapitalPayment, ProvidenceCapitalPaymentEntity>
    {
        protected override void Perform(ProvidenceCapitalPaymentEntity source, ProvidenceCapitalPayment target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Amount = source.Amount;
            target.ForLeading = source.ForLeading;
            target.OnlyRatedefining = source.OnlyRatedefining;
            target.ProvidencecapitalDomicileId = source.ProvidencecapitalDomicileId;
            // The entity stores the type as a plain int. The enum cast does no range check, so a
            // stored value with no matching member still yields an enum value instead of throwing.
            target.ProvidencecapitalType = (ProvidenceCapitalType)source.ProvidencecapitalTypeValue;

        }
        protected override void Perform(ProvidenceCapitalPayment source, ProvidenceCapitalPaymentEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Amount = source.Amount;
            target.ForLeading = source.ForLeading;
            target.OnlyRatedefining = source.OnlyRatedefining;
            target.ProvidencecapitalDomicileId = source.ProvidencecapitalDomicileId;
            target.ProvidencecapitalTypeValue = (int)source.ProvidencecapitalType;
        }
    }
}

/*
 * Converts credit-payment records between the database entity and the business object in both
 * directions, copying each field one to one. The two Perform overrides mirror each other field for
 * field. CreditType is the only member stored differently on the two sides: an integer on the
 * entity and an enum on the business object.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeCreditsPaymentsMapper : Mapper<IncomeCreditsPayments, IncomeCreditsPaymentsEntity>
{
    protected override void Perform(IncomeCreditsPaymentsEntity source, IncomeCreditsPayments target)
    {
        // Both arguments are checked before any assignment, so a null argument throws without
        // leaving the target partly written.
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.CreditCanton = source.CreditCanton;
        target.CreditFederation = source.CreditFederation;
        target.CreditMunicipality = source.CreditMunicipality;
        target.CreditNotAssigned = source.CreditNotAssigned;
        target.CreditParish = source.CreditParish;
        // Casting an int to an enum does no range check, so a stored number with no matching
        // CreditType member passes through as that raw value rather than failing.
        target.CreditType = (CreditType)source.CreditType;
        target.Description = source.Description;
        target.DomicileId = source.DomicileId;
    }

    protected override void Perform(IncomeCreditsPayments source, IncomeCreditsPaymentsEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.CreditCanton = source.CreditCanton;
        target.CreditFederation = source.CreditFederation;
        target.CreditMunicipality = source.CreditMunicipality;
        target.CreditNotAssigned = source.CreditNotAssigned;
        target.CreditParish = source.CreditParish;
        // This writes the enum's underlying number back and must stay the inverse of the cast in
        // the other overload, so that a value read and then saved comes back unchanged.
        target.CreditType = (int)source.CreditType;
        target.Description = source.Description;
        target.DomicileId = source.DomicileId;
    }
}

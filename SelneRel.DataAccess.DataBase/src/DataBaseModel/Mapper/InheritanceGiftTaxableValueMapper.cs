/*
 * Copies the taxable-value figures between the InheritanceGiftTaxableValue business object and its
 * database entity, in either direction. Each Perform overload writes the same eight properties by
 * name onto a target supplied by the caller, with no conversion or calculation. The two overloads
 * mirror each other, so a property added to one must also be added to the other for a
 * load-and-save cycle to keep it.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class InheritanceGiftTaxableValueMapper : Mapper<InheritanceGiftTaxableValue, InheritanceGiftTaxableValueEntity>
    {
        protected override void Perform(InheritanceGiftTaxableValueEntity source, InheritanceGiftTaxableValue target)
        {
            // Both arguments are checked before anything is copied, so a null never leaves a
            // partly filled target.
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // InheritanceGiftDomicileId is the key that links this value to its parent record, and
            // it is carried over as stored.
            target.InheritanceGiftDomicileId = source.InheritanceGiftDomicileId;
            target.Allowance = source.Allowance;
            target.InheritedAmount = source.InheritedAmount;
            target.RatedefiningValue = source.RatedefiningValue;
            target.TaxableValue = source.TaxableValue;
            target.DonatorPaysTaxes = source.DonatorPaysTaxes;
            target.NetAmountAfterTaxes = source.NetAmountAfterTaxes;
        }

        protected override void Perform(InheritanceGiftTaxableValue source, InheritanceGiftTaxableValueEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // Copying Id back keeps the entity tied to the same database row that the business
            // object was loaded from.
            target.Id = source.Id;
            target.InheritanceGiftDomicileId = source.InheritanceGiftDomicileId;
            target.Allowance = source.Allowance;
            target.InheritedAmount = source.InheritedAmount;
            target.RatedefiningValue = source.RatedefiningValue;
            target.TaxableValue = source.TaxableValue;
            target.DonatorPaysTaxes = source.DonatorPaysTaxes;
            target.NetAmountAfterTaxes = source.NetAmountAfterTaxes;
        }
    }
}

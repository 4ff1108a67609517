/*
 * Copies tax-payer data between the InheritanceGiftTaxPayer business object and its database
 * entity, one Perform overload for each direction. Each overload fills a target that the caller
 * already created and returns nothing. Both overloads copy the same five values, so a field added
 * to only one of them is lost on a round trip.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class InheritanceGiftTaxPayerMapper : Mapper<InheritanceGiftTaxPayer, InheritanceGiftTaxPayerEntity>
    {
        protected override void Perform(InheritanceGiftTaxPayerEntity source, InheritanceGiftTaxPayer target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Description = source.Description;
            target.InheritanceGiftVariantId = source.InheritanceGiftVariantId;
            // The stored integer is cast straight to BeneficiaryType; C# does not check that the
            // number matches a defined member, so an undefined value passes through unchanged.
            target.RelationshipType = (BeneficiaryType) source.RelationshipType;
            target.Sequence = source.Sequence;
        }

        protected override void Perform(InheritanceGiftTaxPayer source, InheritanceGiftTaxPayerEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Description = source.Description;
            target.InheritanceGiftVariantId = source.InheritanceGiftVariantId;
            // Casting back to int stores the enum's underlying number, so loading and saving
            // return the same value.
            target.RelationshipType = (int)source.RelationshipType;
            target.Sequence = source.Sequence;
        }
    }
}

/*
 * Maps an InheritanceGiftVariant between its business object and database entity form. Plain
 * values are assigned property by property. The canton is the only converted value: an enum on the
 * business side and an integer in the entity, where it is named CantonType instead of Canton. Both
 * overloads copy the same nine values.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class InheritanceGiftVariantMapper : Mapper<InheritanceGiftVariant, InheritanceGiftVariantEntity>
    {
        protected override void Perform(InheritanceGiftVariantEntity source, InheritanceGiftVariant target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // The integer is cast to CantonType without a range check, so an undefined number
            // becomes an enum value that matches no named member.
            target.Canton = (CantonType)source.CantonType;
            target.Description = source.Description;
            target.DossierId = source.DossierId;
            target.Municipality = source.Municipality;
            target.Sequence = source.Sequence;
            target.TotalSuccession = source.TotalSuccession;
            target.IsGift = source.IsGift;
            target.Year = source.Year;
        }

        protected override void Perform(InheritanceGiftVariant source, InheritanceGiftVariantEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // Writes the canton's underlying integer into the entity's CantonType column, which is
            // the reverse of the cast used when loading.
            target.CantonType = (int)source.Canton;
            target.Description = source.Description;
            target.DossierId = source.DossierId;
            target.Municipality = source.Municipality;
            target.Sequence = source.Sequence;
            target.TotalSuccession = source.TotalSuccession;
            target.IsGift = source.IsGift;
            target.Year = source.Year;
        }
    }
}

/*
 * Copies income-detail corrections between the entity and the business object in both directions:
 * identity, parent link, description, and separate canton and federal values, with no conversion
 * on any field.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailCorrectionMapper : Mapper<IncomeDetailCorrection, IncomeDetailCorrectionEntity>
{
    protected override void Perform(IncomeDetailCorrectionEntity source, IncomeDetailCorrection target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        // Both overloads copy the same five fields, so an entity read into a business object and
        // written back carries identical values, and any new field has to be added to both.
        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.Description = source.Description;
        target.ValueIncomeCanton = source.ValueIncomeCanton;
        target.ValueIncomeFederal = source.ValueIncomeFederal;
    }

    protected override void Perform(IncomeDetailCorrection source, IncomeDetailCorrectionEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.Description = source.Description;
        target.ValueIncomeCanton = source.ValueIncomeCanton;
        target.ValueIncomeFederal = source.ValueIncomeFederal;
    }
}

/*
 * Maps LobCalculatorData between the business object and its database entity. The Id, the
 * LobCalculatorId parent key, the IsLeading flag, two capital amounts, a reference date, the gross
 * salary and the retirement age are copied by name in both directions. No value is converted or
 * checked, and both overloads write into a target that the caller already created.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobCalculatorDataMapper : Mapper<LobCalculatorData, LobCalculatorDataEntity>
    {
        protected override void Perform(LobCalculatorDataEntity source, LobCalculatorData target)
        {
            // Null guards come first so that a missing argument fails with ArgumentNullException
            // naming the parameter, instead of failing on the first assignment.
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // Id and LobCalculatorId keep the record tied to its row and to its parent calculator
            // across a round trip.
            target.Id = source.Id;
            target.LobCalculatorId = source.LobCalculatorId;
            target.IsLeading = source.IsLeading;
            target.CapitalAmountAbove = source.CapitalAmountAbove;
            target.CapitalAmountLob = source.CapitalAmountLob;
            target.CapitalReferenceDate = source.CapitalReferenceDate;
            target.GrossSalary = source.GrossSalary;
            target.RetirementAge = source.RetirementAge;
        }

        protected override void Perform(LobCalculatorData source, LobCalculatorDataEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.LobCalculatorId = source.LobCalculatorId;
            target.IsLeading = source.IsLeading;
            target.CapitalAmountAbove = source.CapitalAmountAbove;
            target.CapitalAmountLob = source.CapitalAmountLob;
            target.CapitalReferenceDate = source.CapitalReferenceDate;
            target.GrossSalary = source.GrossSalary;
            target.RetirementAge = source.RetirementAge;
        }
    }
}

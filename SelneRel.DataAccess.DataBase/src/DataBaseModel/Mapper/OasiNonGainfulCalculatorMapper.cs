/*
 * Copies a two-person non-gainful calculation record between OasiNonGainfulCalculatorEntity and
 * OasiNonGainful in both directions, with one Perform override per direction. Both overrides write
 * the same set of properties, field by field, onto a target the caller already holds, so the
 * target must exist before the call and any target property not listed keeps its prior value.
 * Every value passes through unchanged except the two canton fields. Those are nullable integers
 * on the entity and nullable CantonType on the business object.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class OasiNonGainfulCalculatorMapper : Mapper<OasiNonGainful, OasiNonGainfulCalculatorEntity>
    {
        /// <summary>
        /// Fills an OasiNonGainful from its entity. Both arguments are checked before any property
        /// is written, so a null argument throws without touching the other object.
        /// </summary>
        protected override void Perform(OasiNonGainfulCalculatorEntity source, OasiNonGainful target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The Leading and Second pairs are copied side by side. Each pair must be kept in step
            // with the matching lines in the reverse Perform below, or a round trip through the
            // entity loses the field.
            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.Description = source.Description;
            target.FamilyId = source.FamilyId;
            target.Partnership = source.Partnership;
            target.NameLeading = source.NameLeading;
            target.NameSecond = source.NameSecond;
            target.GenderLeading = source.GenderLeading;
            target.GenderSecond = source.GenderSecond;
            target.DateOfBirthLeading = source.DateOfBirthLeading;
            target.DateOfBirthSecond = source.DateOfBirthSecond;
            // Year is a single value for the whole record, not one per person.
            target.Year = source.Year;
            target.ArrivalChLeading = source.ArrivalChLeading;
            target.ArrivalChSecond = source.ArrivalChSecond;
            target.DeceaseDateLeading = source.DeceaseDateLeading;
            target.DeceaseDateSecond = source.DeceaseDateSecond;
            target.DepartureChLeading = source.DepartureChLeading;
            target.DepartureChSecond = source.DepartureChSecond;
            // Income, domicile, employment, cost-rate and allowance values are copied without a
            // cast, so each target property must be assignable from the source property of the
            // same name.
            target.GrossIncomeLeading = source.GrossIncomeLeading;
            target.GrossIncomeSecond = source.GrossIncomeSecond;
            target.HasDomicileOutsideChLeading = source.HasDomicileOutsideChLeading;
            target.HasDomicileOutsideChSecond = source.HasDomicileOutsideChSecond;
            target.IsFullyEmployedLeading = source.IsFullyEmployedLeading;
            target.IsFullyEmployedSecond = source.IsFullyEmployedSecond;
            target.AdministrationCostRateLeading = source.AdministrationCostRateLeading;
            target.AdministrationCostRateSecond = source.AdministrationCostRateSecond;
            target.IsAllowanceRetirementDesiredLeading = source.IsAllowanceRetirementDesiredLeading;
            target.IsAllowanceRetirementDesiredSecond = source.IsAllowanceRetirementDesiredSecond;
            // The nullable integer is cast to CantonType?, and null stays null. Any integer passes
            // through as an enum value, even one that names no CantonType member, because C# enum
            // casts do not check the range; for example, a stored 3 becomes (CantonType)3.
            target.CantonLeading = (CantonType?)source.CantonLeading;
            target.CantonSecond = (CantonType?)source.CantonSecond;
        }
        
        /// <summary>
        /// Reverse direction, writing an OasiNonGainful into an entity, with the same null checks
        /// first.
        /// </summary>
        protected override void Perform(OasiNonGainful source, OasiNonGainfulCalculatorEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            target.DossierId = source.DossierId;
            target.Description = source.Description;
            target.FamilyId = source.FamilyId;
            target.Partnership = source.Partnership;
            target.NameLeading = source.NameLeading;
            target.NameSecond = source.NameSecond;
            target.GenderLeading = source.GenderLeading;
            target.GenderSecond = source.GenderSecond;
            target.DateOfBirthLeading = source.DateOfBirthLeading;
            target.DateOfBirthSecond = source.DateOfBirthSecond;
            target.Year = source.Year;
            target.ArrivalChLeading = source.ArrivalChLeading;
            target.ArrivalChSecond = source.ArrivalChSecond;
            target.DeceaseDateLeading = source.DeceaseDateLeading;
            target.DeceaseDateSecond = source.DeceaseDateSecond;
            target.DepartureChLeading = source.DepartureChLeading;
            target.DepartureChSecond = source.DepartureChSecond;
            target.GrossIncomeLeading = source.GrossIncomeLeading;
            target.GrossIncomeSecond = source.GrossIncomeSecond;
            target.HasDomicileOutsideChLeading = source.HasDomicileOutsideChLeading;
            target.HasDomicileOutsideChSecond = source.HasDomicileOutsideChSecond;
            target.IsFullyEmployedLeading = source.IsFullyEmployedLeading;
            target.IsFullyEmployedSecond = source.IsFullyEmployedSecond;
            target.AdministrationCostRateLeading = source.AdministrationCostRateLeading;
            target.AdministrationCostRateSecond = source.AdministrationCostRateSecond;
            target.IsAllowanceRetirementDesiredLeading = source.IsAllowanceRetirementDesiredLeading;
            target.IsAllowanceRetirementDesiredSecond = source.IsAllowanceRetirementDesiredSecond;
            // Casting the enum back to int? gives its underlying number, so (CantonType)3 is
            // stored as 3 and null as null. This makes the two canton conversions exact inverses.
            target.CantonLeading = (int?)source.CantonLeading;
            target.CantonSecond = (int?)source.CantonSecond;
        }
    }
}

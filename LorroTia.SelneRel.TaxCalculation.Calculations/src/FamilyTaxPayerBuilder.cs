/*
 * Builds the ProvidenceCapital data for one tax payer from family tax payer info. It first
 * resolves the leading and second denominations and genders. It then builds one domicile entry per
 * tax payer domicile, finishes them in two further passes, and copies their results into the tax
 * payer result. Genders are resolved in order, leading first, because the resolved leading gender
 * seeds the fallback for the second.
 */
using System;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

internal class FamilyTaxPayerBuilder
{
    public ProvidenceCapitalTaxPayerData BuildTaxPayer(FamilyTaxPayerInfo parameter, bool previous,
        GenderType? overrideGenderLeading, PartnershipType partnership)
    {
        if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));
        var result = new ProvidenceCapitalTaxPayerData
        {
            TaxPayer = parameter.TaxPayer,
        };
        var builder = new ProvidenceCapitalResultBuilder();

        var providenceCapital = new ProvidenceCapitalTaxPayerResult
        {
            TaxPayerId = parameter.TaxPayer.Id,
            DenominationLeading = FamilyCalculator.GetDenominationFromAssignedPerson(
                parameter.TaxPayer.AssignedPersons,
                parameter.TaxPayer.DenominationLeading,
                parameter.TaxPayer.DenominationSecond, parameter.Family, true),
            DenominationSecond = FamilyCalculator.GetDenominationFromAssignedPerson(
                parameter.TaxPayer.AssignedPersons,
                parameter.TaxPayer.DenominationLeading,
                parameter.TaxPayer.DenominationSecond, parameter.Family, false)
        };
        var genderLeading = GetGender(parameter, true, partnership, overrideGenderLeading);
        providenceCapital.GenderLeading = genderLeading;
        // The second gender gets the resolved leading gender as its base, so the fallback for the
        // second person follows from the leading one.
        providenceCapital.GenderSecond =
            GetGender(parameter, false, partnership, genderLeading);
        result.TaxPayerResult = providenceCapital;
        result.Year = FamilyCalculator.GetNumberPersons(parameter.TaxPayer.AssignedPersons);

        // Three separate loops are used because each call receives the whole result. Every
        // domicile is built and added before any ApplyRatedefValues call, and all of those finish
        // before ApplyTaxableValueRatedefs runs.
        foreach (var domicile in parameter.TaxPayer.Domiciles)
            result.Domiciles.Add(builder.BuildDomicileResult(result, domicile, parameter.Family, previous, partnership));

        foreach (var domicile in result.Domiciles)
            builder.ApplyRatedefValues(result, domicile, previous);

        foreach (var domicile in result.Domiciles)
            builder.ApplyTaxableValueRatedefs(result, domicile);

        // Copies each domicile's result into the tax payer result, in domicile order.
        result.TaxPayerResult.CapitalDomicileResults.AddRange(result.Domiciles.Select(d => d.DomicileResult));

        return result;
    }

    /// <summary>
    /// Picks the family member for the slot and the gender to use when that member has no gender; a
    /// null gender argument counts as Male and otherGender is its opposite.
    /// </summary>
    private GenderType GetGender(FamilyTaxPayerInfo parameter, bool leading, PartnershipType partnership, GenderType? gender)
    {
        Person person = null;
        GenderType? majorPersonGender = GenderType.Male;
        gender = gender ?? GenderType.Male;
        var otherGender = gender == GenderType.Male ? GenderType.Female : GenderType.Male;
        // Example with Both, the second slot, a partnership that is not Registered and gender
        // Male: PersonSecond is read and falls back to Female. For Second, the leading slot reads
        // PersonSecond with the opposite gender, while the second slot, like any unlisted value,
        // has no person and falls back to Male.
        switch (parameter.TaxPayer.AssignedPersons)
        {
            case AssignedPersonsType.Leading:
            case AssignedPersonsType.Both:
            {
                if (leading)
                {
                    person = parameter.Family?.PersonLeading;
                    majorPersonGender = GenderType.Male;
                }
                else
                {
                    person = parameter.Family?.PersonSecond;
                    majorPersonGender = partnership == PartnershipType.Registered ? gender : otherGender;
                }
            }
                break;
            case AssignedPersonsType.Second:
            {
                if (leading)
                {
                    person = parameter.Family?.PersonSecond;
                    majorPersonGender = otherGender;
                }
            }
                break;
        }
        // The tax payer's own gender for the slot is the first argument and the person-derived
        // value the second.
        var generalGender = leading ? parameter.TaxPayer.GenderLeading : parameter.TaxPayer.GenderSecond;
        return GetGenderType(generalGender, person, majorPersonGender.Value);
    }

    private GenderType GetGenderType(GenderType? gender, Person person, GenderType majorPersonGender)
    {
        // A recorded person gender is used first; a missing person or gender falls back to
        // majorPersonGender.
        var genderPerson = (person != null && person.Gender.HasValue ? person.Gender.Value : majorPersonGender);
        return Utilities.GetValueFromOverriddenOrDefaultValue(gender, genderPerson);
    }
}

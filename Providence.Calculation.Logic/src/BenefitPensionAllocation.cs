using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using Person = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Person;
using Family = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Family;

/// <summary>
/// Sets the yearly pension of each benefit of an event and pairs it with its owner for the
/// yearly totals. A pension counts with its own amounts; a capital counts as the lifelong pension
/// it buys at its owner's age, with the pension conversion rate of the year.
/// </summary>
internal static class BenefitPensionAllocation
{
    public static ICollection<PensionBenefitRecord> CalculateBenefitPensions(ProvidenceSettings settings, Person person, Person partner, Family family, EventCategoryType eventCategoryType, Collection<Benefit> benefits, int year)
    {
        return benefits.Select(benefit =>
        {
            Person owner = partner != null && benefit.OwnerId == partner.Id ? partner : person;
            decimal rate = decimal.One;
            if (benefit.IsCapital)
            {
                rate = ProvidenceDataProvider.Instance.GetPensionConversionRate(AgeLogic.GetAge(benefit.StartDate, owner.DateOfBirth), owner.Gender != GenderType.Male, year);
            }

            benefit.Pension = benefit.Amount * rate;
            benefit.PensionAccident = benefit.AmountAccident * rate;
            benefit.PensionIllness = benefit.AmountIllness * rate;
            return new PensionBenefitRecord { Benefit = benefit, IsLeadingPerson = owner == person };
        }).ToList();
    }
}

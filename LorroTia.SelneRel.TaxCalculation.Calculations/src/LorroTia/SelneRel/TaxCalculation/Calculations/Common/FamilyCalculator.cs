using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Common
{
    /// <summary>
    /// Family data of a taxpayer as the tax calculation needs it: persons, denominations and
    /// children.
    /// </summary>
    public static class FamilyCalculator
    {
        /// <summary>
        /// Number of persons a taxpayer comprises: two when both persons are assigned, else one.
        /// </summary>
        public static int GetNumberPersons(AssignedPersonsType assignedPersons)
        {
            return assignedPersons == AssignedPersonsType.Both ? 2 : 1;
        }

        /// <summary>
        /// Number of persons of a progression: two for jointly taxed couples, else one.
        /// </summary>
        public static int GetNumberPersonsProgression(PartnershipType partnership)
        {
            return CommonHelper.IsSecondPersonActive(partnership) ? 2 : 1;
        }

        /// <summary>
        /// Denomination of the taxpayer's leading (isLeading) or second person: the taxpayer's own
        /// value when set, else that of the family person the taxpayer stands for. A taxpayer of
        /// one person has no second person, whose denomination is then Other.
        /// </summary>
        public static DenominationType GetDenominationFromAssignedPerson(AssignedPersonsType assignedPersons, DenominationType? denominationLeading, DenominationType? denominationSecond, Family family, bool isLeading)
        {
            if (!isLeading && assignedPersons != AssignedPersonsType.Both)
            {
                return DenominationType.Other;
            }

            var denomination = isLeading ? denominationLeading : denominationSecond;
            var person = isLeading && assignedPersons != AssignedPersonsType.Second ? family?.PersonLeading : family?.PersonSecond;
            return denomination ?? person?.Denomination ?? DenominationType.Other;
        }

        /// <summary>
        /// Children of a taxpayer at the end of the year. A children count set on the taxpayer
        /// overrides the family's children (then no child parameters are given); otherwise every
        /// child of the family counts with the part of the persons the taxpayer stands for.
        /// childrenHalf tells whether children count only half for the taxpayer.
        /// </summary>
        public static void CalculateChildCountChildrenResponsibilityTypeAndChildParameters(int year, AssignedPersonsType assignedPersons, int? overriddenChildrenCount, ChildrenResponsibilityType? overriddenResponsibility, Family family,
            out int childrenCount, out int childrenHalfCount, out Collection<ChildParameter> childParameters, out ChildrenResponsibilityType childrenResponsibility, out bool childrenHalf)
        {
            childParameters = new Collection<ChildParameter>();
            if (overriddenChildrenCount.HasValue || family == null)
            {
                childrenCount = overriddenChildrenCount ?? 0;
                childrenResponsibility = childrenCount == 0 ? ChildrenResponsibilityType.None : overriddenResponsibility ?? ChildrenResponsibilityType.Full;
                childrenHalfCount = childrenResponsibility == ChildrenResponsibilityType.Half ? childrenCount : 0;
                childrenHalf = childrenHalfCount > 0;
                return;
            }

            foreach (var child in family.Children ?? Enumerable.Empty<Child>())
            {
                childParameters.Add(new ChildParameter
                {
                    ChildId = child.Id,
                    DateOfBirth = child.DateOfBirth,
                    EducationUntilAge = child.EducationUntilAge,
                    HabitationType = child.HabitationType,
                    ParentPart = GetParentPart(assignedPersons, child)
                });
            }

            var counted = TaxWrapper.Instance.DetermineChildrenCountAndResponsibility(new DateTime(year, 12, 31), childParameters);
            childrenCount = counted.ChildrenCount;
            childrenHalfCount = counted.ChildrenHalfCount;
            childrenResponsibility = counted.ChildrenResponsibility;
            childrenHalf = childrenHalfCount > 0;
        }

        /// <summary>
        /// Children counts for the tariff of a taxpayer: children together (shared custody, half
        /// responsibility) and own children (full or mixed responsibility). A jointly taxed couple
        /// has all its children as own children.
        /// </summary>
        public static void ChildrenAssignment(Family family, bool isLeadingTaxPayer, PartnershipType partnership, int childrenCountTaxPayer, ChildrenResponsibilityType childrenResponsibilityTaxPayer,
            int childrenCountOtherTaxPayer, ChildrenResponsibilityType childrenResponsibilityOtherTaxPayer, decimal netIncomeTaxPayer, decimal netIncomeOtherTaxPayer,
            out int childrenTogether, out int ownChildren)
        {
            if (CommonHelper.IsSecondPersonActive(partnership))
            {
                childrenTogether = 0;
                ownChildren = childrenCountTaxPayer;
                return;
            }

            childrenTogether = childrenResponsibilityTaxPayer == ChildrenResponsibilityType.Half ? childrenCountTaxPayer : 0;
            ownChildren = childrenResponsibilityTaxPayer == ChildrenResponsibilityType.Full || childrenResponsibilityTaxPayer == ChildrenResponsibilityType.Mixed ? childrenCountTaxPayer : 0;
        }

        /// <summary>
        /// Defaults of a new child of the family: in the care of both parents the family has,
        /// educated until the youngest valid age.
        /// </summary>
        public static void SetChildDefaultValueForFamily(Family family, Child child)
        {
            child.ParentLeadingPart = ChildrenResponsibilityType.Full;
            child.ParentSecondPart = family?.PersonSecond != null ? ChildrenResponsibilityType.Full : ChildrenResponsibilityType.None;
            child.EducationUntilAge = CommonHelper.GetValidEducationUntilAge(child.EducationUntilAge);
        }

        private static ChildrenResponsibilityType GetParentPart(AssignedPersonsType assignedPersons, Child child)
        {
            switch (assignedPersons)
            {
                case AssignedPersonsType.Second:
                    return child.ParentSecondPart;
                case AssignedPersonsType.Both:
                    // A child in the full care of either person is fully the couple's child.
                    return child.ParentLeadingPart == ChildrenResponsibilityType.Full || child.ParentSecondPart == ChildrenResponsibilityType.Full
                        ? ChildrenResponsibilityType.Full
                        : (child.ParentLeadingPart != ChildrenResponsibilityType.None ? child.ParentLeadingPart : child.ParentSecondPart);
                default:
                    return child.ParentLeadingPart;
            }
        }
    }
}

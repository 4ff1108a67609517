/*
 * Static helpers for the partnership rules: they resolve the partnership and the assigned persons,
 * flag whether a second person or a second tax payer applies, compare main residences and clamp an
 * education age. They keep no state. Child defaults and denomination are passed on unchanged to
 * FamilyCalculator.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System;
using System.Linq;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Common
{
    public static class CommonHelper
    {
        #region Consts

        /// <summary>
        /// MinValue in Age, to inlcude from in priority to Age of eductation .
        /// </summary>
        public const int EDUCATION_UNTIL_AGE_MIN = 18;

        /// <summary>
        /// MaxValue in Age, to inlcude to in priority to Age of eductation .
        /// </summary>
        public const int EDUCATION_UNTIL_AGE_MAX = 35;

        #endregion

        #region Public Methods

        /// <summary>
        /// With no family the default is Single; an overridden value, when given, is resolved
        /// against that default by the utility.
        /// </summary>
        public static PartnershipType GetPartnership(Family family, PartnershipType? overridden)
        {
            var defaultValue = family == null ? PartnershipType.Single : family.Partnership;
            return Utilities.GetValueFromOverriddenOrDefaultValue(overridden, defaultValue);
        }

        public static AssignedPersonsType GetAssignedPersonForLeadingTaxPayer(Family family, PartnershipType? overriddenPartnership)
        {
            var partnership = overriddenPartnership;
            // An overridden partnership takes precedence, and the family's value is used only when
            // no override is given.
            if (!partnership.HasValue && family != null)
                partnership = family.Partnership;

            // With no override and no family, the leading taxpayer is assigned alone.
            if (!partnership.HasValue)
                return AssignedPersonsType.Leading;

            // Only the two jointly taxed kinds give the leading taxpayer both persons; every other
            // value assigns the leading one alone.
            return partnership.Value == PartnershipType.Marriage || partnership.Value == PartnershipType.Registered ? AssignedPersonsType.Both : AssignedPersonsType.Leading;
        }

        /// <summary>
        /// An extension method that is true for the same two kinds that give the leading taxpayer
        /// both persons in GetAssignedPersonForLeadingTaxPayer.
        /// </summary>
        public static bool IsSecondPersonActive(this PartnershipType partnership)
        {
            return partnership == PartnershipType.Marriage ||
                   partnership == PartnershipType.Registered;
        }

        /// <summary>
        /// True for Concubinage and Separated, so this set never overlaps with the one in
        /// IsSecondPersonActive.
        /// </summary>
        public static bool IsSecondTaxPayerActive(PartnershipType partnershipType)
        {
            return (partnershipType == PartnershipType.Concubinage ||
                    partnershipType == PartnershipType.Separated);
        }

        public static void SetChildDefaultValuesForFamily(Family family, Child child)
        {
            FamilyCalculator.SetChildDefaultValueForFamily(family, child);
        }

        /// <summary>
        /// Compares the first main tax domicile of each payer. The result is false when the leading
        /// payer has no main domicile, or when the second payer is null or has none. The leading
        /// payer must not be null, because its domiciles are read without a check.
        /// </summary>
        public static bool HasSameResidence(IncomeTaxPayer taxPayerLeading, IncomeTaxPayer taxPayerSecond)
        {
            var result = false;
            var leadingMainResidence = taxPayerLeading.Domiciles.FirstOrDefault(i => i.IsMainTaxDomicile);

            if (leadingMainResidence == null)
                return false;

            var secondMainResidence = taxPayerSecond != null ? taxPayerSecond.Domiciles.FirstOrDefault(i => i.IsMainTaxDomicile) : null;

            if (secondMainResidence != null)
            {
                // Both the municipality and the canton must match, and only the municipality name
                // ignores case. For example, "Bern" and "BERN" in the same canton give true, while
                // the same name in different cantons gives false.
                result = leadingMainResidence.DomicileData.Municipality.Equals(secondMainResidence.DomicileData.Municipality, StringComparison.InvariantCultureIgnoreCase) &&
                         leadingMainResidence.DomicileData.Canton == secondMainResidence.DomicileData.Canton;
            }
            return result;
        }

        public static DenominationType GetDenominationFromAssignedPerson(AssignedPersonsType assignedPersons, DenominationType? denominationLeading, DenominationType? denominationSecond, Family family, bool isLeading)
        {
            return FamilyCalculator.GetDenominationFromAssignedPerson(assignedPersons, denominationLeading, denominationSecond, family, isLeading);
        }

        /// <summary>
        /// Clamps the age into the range 18 to 35: for example, 16 becomes 18, 40 becomes 35 and 25
        /// stays 25.
        /// </summary>
        public static int GetValidEducationUntilAge(int age)
        {
            age = Math.Max(age, EDUCATION_UNTIL_AGE_MIN);
            return Math.Min(age, EDUCATION_UNTIL_AGE_MAX);
        }

        #endregion
    }
}

/*
 * Builds the taxpayer name shown for a family, or for one partner of it, from the persons' last
 * and first names, with default names from the resources as fallback. GetPartnershipDisplayName
 * settles the partnership, then either formats the family's persons through GetDisplayNameByFamily
 * and GetDisplayNameByPerson or, without a family, uses default names only. For Marriage and
 * Registered, both partners are joined into one union text unless isDescriptionAllowed asks for
 * only the partner chosen by priority. Concubinage and Separated always yield the single partner
 * chosen by priority.
 */
using System;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Utility for tax payer
/// </summary>
internal static class PersonNameFormatter
{
    /// <summary>
    /// Get tax payer from family
    /// </summary>
    /// <param name="family">family</param>
    /// <param name="partnershipType">partnership type</param>
    /// <param name="placeholder">place holder</param>
    /// <param name="priority">priority</param>
    /// <param name="isDescriptionAllowed">indicates whether description is allowed</param>
    /// <returns>tax payer</returns>
    internal static string GetPartnershipDisplayName(Family family, PartnershipType? partnershipType, string placeholder, AssignedPersonsType priority, bool isDescriptionAllowed = false)
    {
        // A non-empty placeholder takes precedence over everything else, including the family's
        // own names.
        if (!string.IsNullOrEmpty(placeholder))
        {
            return placeholder;
        }

        // The partnership used comes from the helper, which receives both the family and the
        // optional type passed in.
        var actualPartnership = CommonHelper.GetPartnership(family, partnershipType);

        string name;
        if (family != null)
        {
            name = GetDisplayNameByFamily(family, actualPartnership, priority, isDescriptionAllowed);
        }
        else
        {
            // Without a family, only resource default names are possible. Any partnership other
            // than the four listed falls back to the leading default name.
            switch (actualPartnership)
            {
                case PartnershipType.Marriage:
                case PartnershipType.Registered:
                    name = GetPlacehoderName(priority, isDescriptionAllowed);
                    break;
                case PartnershipType.Concubinage:
                case PartnershipType.Separated:
                    name = GetTextOfAssignedPersonsType(priority);
                    break;
                default:
                    name = Resources.TaxPayerLeadingDefaultName;
                    break;
            }
        }

        return name;
    }

    /// <summary>
    /// Gets text of <see cref="AssignedPersonsType"/>
    /// </summary>
    /// <param name="priority">priority</param>
    /// <returns>text</returns>
    private static string GetTextOfAssignedPersonsType(AssignedPersonsType priority)
    {
        // Any priority other than Second maps to the leading person.
        return priority == AssignedPersonsType.Second ? Resources.TaxPayerSecondDefaultName : Resources.TaxPayerLeadingDefaultName;
    }

    /// <summary>
    /// Gets pacehoder name
    /// </summary>
    /// <param name="priority">priority</param>
    /// <param name="isDescription">indicates whether description is allowed</param>
    /// <returns>name</returns>
    private static string GetPlacehoderName(AssignedPersonsType priority, bool isDescription)
    {
        // With isDescription, one default name is chosen by priority. Otherwise both default names
        // are joined with the union text, whatever the priority.
        var returnValue = isDescription ?
                (priority == AssignedPersonsType.Second ? Resources.TaxPayerSecondDefaultName : Resources.TaxPayerLeadingDefaultName) :
                string.Format(CultureInfo.CurrentCulture, Resources.TaxPayerUnionDescriptionText, Resources.TaxPayerLeadingDefaultName, Resources.TaxPayerSecondDefaultName);

        return returnValue;
    }

    /// <summary>
    /// Gets display name by <see cref="AssignedPersonsType"/>
    /// </summary>
    /// <param name="priority">priority</param>
    /// <param name="name1">name 1</param>
    /// <param name="name2">name 2</param>
    /// <param name="isDescription">indicates whether description is allowed</param>
    /// <returns>name</returns>
    private static string GetDisplayNameByAssignedPersonsType(AssignedPersonsType priority, string name1, string name2, bool isDescription)
    {
        // With isDescription, one name is chosen by priority. Otherwise names that are equal
        // ignoring case are not repeated: two partners both shown as "Smith" yield "Smith" instead
        // of the union text.
        var returnValue = isDescription ?
            (priority == AssignedPersonsType.Second ? name2 : name1) :
            string.Equals(name1, name2, StringComparison.OrdinalIgnoreCase) ? name1 :
            string.Format(CultureInfo.CurrentCulture, Resources.TaxPayerUnionDescriptionText, name1, name2);

        return returnValue;
    }

    /// <summary>
    /// Gets display name by partnership
    /// </summary>
    /// <param name="family">family</param>
    /// <param name="partnership">partnership</param>
    /// <param name="priority">priority</param>
    /// <param name="isDescription">indicates whether description is allowed</param>
    /// <returns>name</returns>
    private static string GetDisplayNameByFamily(Family family, PartnershipType partnership, AssignedPersonsType priority, bool isDescription = false)
    {           
        string returnValue;

        switch (partnership)
        {
            case PartnershipType.Marriage:
            case PartnershipType.Registered:
                {
                    // Both partners are formatted even when only one will be returned, because the
                    // case without a description needs both names.
                    var leadingName = GetDisplayNameByPerson(family.PersonLeading, partnership, Resources.TaxPayerLeadingDefaultName, isDescription);
                    var secondName = GetDisplayNameByPerson(family.PersonSecond, partnership, Resources.TaxPayerSecondDefaultName, isDescription);
                    returnValue = GetDisplayNameByAssignedPersonsType(priority, leadingName, secondName, isDescription);
                    break;
                }

            case PartnershipType.Concubinage:
            case PartnershipType.Separated:
                {
                    if (priority == AssignedPersonsType.Second)
                    {
                        returnValue = GetDisplayNameByPerson(family.PersonSecond, partnership, Resources.TaxPayerSecondDefaultName, isDescription);
                    }
                    else
                    {
                        returnValue = GetDisplayNameByPerson(family.PersonLeading, partnership, Resources.TaxPayerLeadingDefaultName, isDescription);
                    }

                    break;
                }

            // Other partnerships show only the leading person, regardless of priority.
            default:
                returnValue = GetDisplayNameByPerson(family.PersonLeading, partnership, Resources.TaxPayerLeadingDefaultName, isDescription);
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Gets display name by person
    /// </summary>
    /// <param name="person">person</param>
    /// <param name="partnershipType">partnership</param>
    /// <param name="placeholder">place holder</param>
    /// <param name="isDescription">indicates whether description is allowed</param>
    /// <returns>name</returns>
    private static string GetDisplayNameByPerson(Person person, PartnershipType partnershipType, string placeholder, bool isDescription)
    {
        string returnValue;

        // A missing person, such as an absent second partner, gets the supplied default name.
        if (person == null)
        {
            return placeholder;
        }

        // A last name is required. Without one, the placeholder is returned even when a first name
        // is set.
        if (string.IsNullOrEmpty(person.LastName))
        {
            returnValue = placeholder;
        }
        else
        {
            string firstName = string.Empty;

            // In Marriage and Registered, first names are dropped unless a description is asked
            // for. The union text and the equal-name check therefore work on last names only.
            if ((partnershipType != PartnershipType.Marriage &&
                partnershipType != PartnershipType.Registered)
                || isDescription)
            {
                firstName = person.FirstName;
            }

            // A null or empty first name leaves only the last name. Otherwise the resource format
            // receives the last name as its first argument and the first name as its second.
            if (!string.IsNullOrEmpty(firstName))
            {
                returnValue = string.Format(CultureInfo.CurrentCulture, Resources.TaxPayerDescription, person.LastName, firstName);
            }
            else
            {
                returnValue = person.LastName;
            }
        }

        return returnValue;
    }
}

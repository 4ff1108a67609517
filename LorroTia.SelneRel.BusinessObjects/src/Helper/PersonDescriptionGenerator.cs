/*
 * Picks display names for a person, substituting a leading or second placeholder resource when the
 * first name is null or whitespace, unless only real names are asked for.
 */
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Helper
{
  public static class PersonDescriptionGenerator
  {
    /// <summary>
    /// Without a usable first name the placeholder comes back alone, with no surname; otherwise a
    /// blank surname is replaced by familyName, and if that is blank too, the first name is
    /// returned alone.
    /// </summary>
    public static string GenerateShortPersonDescription(
      this Person person,
      string familyName,
      bool isLeading,
      bool onlyRealNames = false)
    {
      if (person == null)
      {
        return string.Empty;
      }

      var ln = person.LastName;
      string fn;
      if (!TryGetFirstName(person, out fn))
      {
        return onlyRealNames ? string.Empty : GetDefaultFirstName(isLeading);
      }

      if (string.IsNullOrWhiteSpace(ln))
      {
        ln = familyName;
      }

      if (!string.IsNullOrWhiteSpace(ln))
      {
        return string.Format(CultureInfo.CurrentCulture, Resources.TaxPayerDescription, fn, ln);
      }

      return fn;
    }

    public static string GetValidFirstName(this Person person, bool isLeading, bool onlyRealnames = false)
    {

      string fn;
      if (!TryGetFirstName(person, out fn))
      {
        return onlyRealnames ? string.Empty : GetDefaultFirstName(isLeading);
      }
      return fn;
    }

    /// <summary>
    /// Null-safe through person?.FirstName, so a null person simply has no first name.
    /// </summary>
    private static bool TryGetFirstName(this Person person, out string defaultFirstName)
    {
      if (string.IsNullOrWhiteSpace(person?.FirstName))
      {
        defaultFirstName = null;
        return false;
      }
      defaultFirstName = person.FirstName;
      return true;
    }

    private static string GetDefaultFirstName(bool isLeading)
    {
      return isLeading
        ? Resources.TaxPayerLeadingDefaultName
        : Resources.TaxPayerSecondDefaultName;
    }
  }
}

/*
 * Builds a family's display text from its leading person and, for marriage, registered or
 * concubinage partnerships, its second person. When both share a surname, the first names are
 * joined with the "and" delimiter and the surname follows once. Otherwise each person gets their
 * own "first last" text from PersonDescriptionGenerator and no shared surname is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Helper
{
  public static class FamilyDescriptionGenerator
  {
    public static string GenerateFamilyDescription(this Family family, bool onlyRealNames = false)
    {
      // A null family throws ArgumentException; PersonLeading must also be set, since its LastName
      // is read directly.
      if (family == null)
      {
        throw new ArgumentException("family");
      }

      var fn = PersonDescriptionGenerator.GetValidFirstName(family.PersonLeading, true, onlyRealNames);
      var ln = family.PersonLeading.LastName ?? family.Name;

      var sn = string.Empty;
      var sl = string.Empty;

      var ts = ln;

      if (IsSecondPersonRequired(family.Partnership))
      {
        sn = PersonDescriptionGenerator.GetValidFirstName(family.PersonSecond, false, onlyRealNames);
        // Falls back to the family name and then to the leading surname, so a second person
        // without a surname counts as sharing it.
        sl = family.PersonSecond.LastName ?? family.Name ?? ln;

        if (!string.Equals(ln, sl, StringComparison.CurrentCulture))
        {
          fn = PersonDescriptionGenerator.GenerateShortPersonDescription(family.PersonLeading, family.Name, true);
          sn = PersonDescriptionGenerator.GenerateShortPersonDescription(family.PersonSecond, family.Name, false);
          ts = string.Empty;
        }
      }

      // Both surnames can be null only when the family name is null too; that case takes the plain
      // delimiter, and with no second person the delimiter goes unused because sn stays empty.
      var delimiter = string.Equals(ln, sl, StringComparison.CurrentCulture) && !(null == ln && null == sl)
        ? Resources.AndDelimiter : Resources.Delimiter;

      var parts = new List<string>() { fn, sn };
      var pers = string.Join(string.Format(System.Globalization.CultureInfo.CurrentCulture, delimiter), parts.Where(s => !string.IsNullOrEmpty(s))).Trim();

      return string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.TaxPayerDescription, pers, ts).Trim();
    }

    private static bool IsSecondPersonRequired(PartnershipType partnership)
    {
      return partnership == PartnershipType.Concubinage || partnership == PartnershipType.Marriage
        || partnership == PartnershipType.Registered;
    }
  }
}

/*
 * Collapses imported tax forms that agree on a fixed set of field codes, summing some amounts as
 * it goes. The single method compares pairs of forms by the values of codes 11, 12, 13, 14, 24,
 * 31, 32, 33, 43, 44 and 45. When a pair matches, it folds the second form's amounts into the
 * first and removes the second from the list. It changes the caller's list in place and restarts
 * its scan after every merge.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal partial class VaudTaxImporter : BaseImporter<File>
    { 
    /// <summary>
    /// Returns null for a null list. A missing field reads as null, so two forms that both lack a
    /// code count as equal on it. string.Equals compares ordinally, so "10.0" and "10" do not
    /// match.
    /// </summary>
    private List<fileForm> MergeMatchingForms (List<fileForm> forms) {
    if ((forms == null ? 0 : 1) == 0)
    return null;
    // A pass ends as soon as one merge happens. The loop stops only after a full pass over all
    // pairs finds nothing, and each merge shortens the list by one, so it always ends.
    bool merged = true;
    while (merged) {
    merged = false;
    // The scan runs over a copy because forms shrinks inside the loop; enumerating the list itself
    // while removing from it would throw.
    List<fileForm> snapshot = forms.ToList();
    foreach (fileForm form in snapshot) {
    string form11 = form.field.FirstOrDefault(now => now.code.Equals("11"))?.Value;
    string form12 = form.field.FirstOrDefault(now => now.code.Equals("12"))?.Value;
    string form13 = form.field.FirstOrDefault(now => now.code.Equals("13"))?.Value;
    string form14 = form.field.FirstOrDefault(now => now.code.Equals("14"))?.Value;
    string form24 = form.field.FirstOrDefault(now => now.code.Equals("24"))?.Value;
    string form31 = form.field.FirstOrDefault(now => now.code.Equals("31"))?.Value;
    string form32 = form.field.FirstOrDefault(now => now.code.Equals("32"))?.Value;
    string form33 = form.field.FirstOrDefault(now => now.code.Equals("33"))?.Value;
    string form43 = form.field.FirstOrDefault(now => now.code.Equals("43"))?.Value;
    string form44 = form.field.FirstOrDefault(now => now.code.Equals("44"))?.Value;
    string form45 = form.field.FirstOrDefault(now => now.code.Equals("45"))?.Value;
    foreach (fileForm other in snapshot) {
    if (form == other)
    continue;
    string other11 = other.field.FirstOrDefault(now => now.code.Equals("11"))?.Value;
    string other12 = other.field.FirstOrDefault(now => now.code.Equals("12"))?.Value;
    string other13 = other.field.FirstOrDefault(now => now.code.Equals("13"))?.Value;
    string other14 = other.field.FirstOrDefault(now => now.code.Equals("14"))?.Value;
    string other24 = other.field.FirstOrDefault(now => now.code.Equals("24"))?.Value;
    string other31 = other.field.FirstOrDefault(now => now.code.Equals("31"))?.Value;
    string other32 = other.field.FirstOrDefault(now => now.code.Equals("32"))?.Value;
    string other33 = other.field.FirstOrDefault(now => now.code.Equals("33"))?.Value;
    string other43 = other.field.FirstOrDefault(now => now.code.Equals("43"))?.Value;
    string other44 = other.field.FirstOrDefault(now => now.code.Equals("44"))?.Value;
    string other45 = other.field.FirstOrDefault(now => now.code.Equals("45"))?.Value;
    // All eleven values must match. The first mismatch skips the pair.
    if (string.Equals(form11, other11))
    if (string.Equals(form12, other12))
    if (string.Equals(form13, other13))
    if (string.Equals(form14, other14))
    if (string.Equals(form24, other24))
    if (string.Equals(form31, other31))
    if (string.Equals(form32, other32))
    if (string.Equals(form33, other33))
    if (string.Equals(form43, other43))
    if (string.Equals(form44, other44))
    if (string.Equals(form45, other45)) {
    decimal sum;
    field added43;
    field added44;
    // Because 43 already matched, this doubles the shared amount: two forms whose 43 each converts
    // to 12.5 leave 25.0 on form. A third form that matched both may then no longer match it.
    if (!string.IsNullOrWhiteSpace(form.field.FirstOrDefault(now => now.code.Equals("43"))?.Value))
    {
    field target43 = form.field.FirstOrDefault (now => now.code.Equals("43"));
    decimal value = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault (now => now.code.Equals("43"))?.Value);
    sum = value + DecimalConverter.Instance.GetDecimalValue(other.field.FirstOrDefault (now => now.code.Equals("43"))?.Value);
    target43.Value = sum.ToString(CultureInfo.InvariantCulture);
    }
    else
    {
    // When form's 43 is blank, a new field carrying only other's id and value is added, and only
    // if both are non-blank.
    added43 = new field() {
    id = other.field.FirstOrDefault(now => now.code.Equals("43"))?.id
    };
    added43.Value = other.field.FirstOrDefault(now => now.code.Equals("43"))?.Value;
    if (!string.IsNullOrWhiteSpace(added43.id))
    if (!string.IsNullOrWhiteSpace(added43.Value))
    form.field.Add(added43);
    }
    // Field 44 follows the same sum-or-add rule as 43.
    string field44Value = form.field.FirstOrDefault (now => now.code.Equals ("44"))?.Value;

    if (!string.IsNullOrWhiteSpace(field44Value))
    {
    field target44 = form.field.FirstOrDefault (now => now.code.Equals ("44"));
    decimal value = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault (now => now.code.Equals ("44"))?.Value);
    sum = value + DecimalConverter.Instance.GetDecimalValue(other.field.FirstOrDefault (now => now.code.Equals ("44"))?.Value);
    target44.Value = sum.ToString(CultureInfo.InvariantCulture);
    }
    else
    {
    added44 = new field() {
    id = other.field.FirstOrDefault (now => now.code.Equals ("44"))?.id
    };
    added44.Value = other.field.FirstOrDefault(now => now.code.Equals("44"))?.Value;
    if (!string.IsNullOrWhiteSpace(added44.id))
    if (!string.IsNullOrWhiteSpace(added44.Value))
    form.field.Add(added44);
    }
    // Field 46 takes in other's 46 and 47 but not form's own 47. For example, form 46 = 10, other
    // 46 = 5 and other 47 = 3 give 18. Nothing is written when form has no 46 field.
    if (!string.IsNullOrWhiteSpace(form.field.FirstOrDefault(now => now.code.Equals("46"))?.Value) ||
    !string.IsNullOrWhiteSpace(form.field.FirstOrDefault(now => now.code.Equals("47"))?.Value))
    {
    field target46 =
    form.field.FirstOrDefault(now => now.code.Equals("46"));
    decimal formValue46 =
    DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(now => now.code.Equals("46"))?.Value);
    decimal otherValue46 =
    DecimalConverter.Instance.GetDecimalValue(other.field.FirstOrDefault(now => now.code.Equals("46"))?.Value);
    decimal otherValue47 =
    DecimalConverter.Instance.GetDecimalValue(other.field.FirstOrDefault(now => now.code.Equals("47"))?.Value);
    sum = formValue46 + otherValue46 + otherValue47;
    if (target46 != null)
    target46.Value = sum.ToString(CultureInfo.InvariantCulture);
    }
    // The surviving form takes other's code before other is dropped from the list.
    form.code = other.code;
    forms.Remove(other);
    merged = true;
    // Leaving both loops is needed here. The snapshot still holds the removed form, and form's
    // cached values are now stale, so the next pass must take a fresh copy.
    break;
    }
    }
    if (merged)
    break;
    }
    }
    // Returns the same list instance, in which no two remaining forms agree on all eleven codes.
    return forms;
    }
    }
}

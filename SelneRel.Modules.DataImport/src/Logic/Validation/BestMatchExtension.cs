/*
 * Picks from a collection the item whose selected text shares the longest case-insensitive leading
 * prefix with compare, growing the prefix one character at a time.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation;

using System;
using System.Collections.Generic;
using System.Linq;

internal static class BestMatchExtension
{
    public static T BestMatch<T>(this ICollection<T> source, Func<T, string> selector, string compare, T defaultValue = default)
    {
        if (compare.Length == 0)
        {
            return source.FirstOrDefault();
        }

        var bestMatchValue = defaultValue;

        for (var i = 0; i < compare.Length; i++)
        {
            var searchString = compare.Substring(0, i + 1);

            // Example: compare "Bern" over "Basel", "Bern": prefix "B" finds Basel, "Be" and
            // longer find Bern, so Bern is returned.
            var result = source.FirstOrDefault(s => selector(s).StartsWith(searchString, StringComparison.InvariantCultureIgnoreCase));

            if (result == null)
            {
                break;
            }

            bestMatchValue = result;
        }

        return bestMatchValue;
    }
}

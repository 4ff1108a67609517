/*
 * Keeps one static table of OrdinaryTaxationOrigin objects, built by Load from every child
 * element; GetEntries hands out copies, so Load must run first.
 */
using System.Collections.Generic;
using System.Xml.Linq;

internal static class EntryStore
{
    private static List<OrdinaryTaxationOrigin> TaxCodeTaxationTable;

    public static void Load(XElement xTaxCodeTaxation)
    {
        TaxCodeTaxationTable = new List<OrdinaryTaxationOrigin>();
        foreach (XElement xelement in xTaxCodeTaxation.Elements())
        {
            TaxCodeTaxationTable.Add(new OrdinaryTaxationOrigin(xelement));
        }
    }

    public static List<OrdinaryTaxationOrigin> GetEntries()
    {
        // A fresh list per call keeps callers' changes away from the stored table.
        return new List<OrdinaryTaxationOrigin>(TaxCodeTaxationTable);
    }
}

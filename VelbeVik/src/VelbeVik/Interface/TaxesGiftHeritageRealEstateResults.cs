/*
 * Holds one municipality's combined gift, inheritance and real-estate transfer tax results:
 * identity of the place, the two nested result objects, canton and municipality totals, and a
 * difference amount, all as plain settable properties.
 */
using System;

namespace VelbeVik.Interface
{
    public class TaxesGiftHeritageRealEstateResults
    {
        public String ShortnameCanton { get; set; }

        public String NameMunicipality { get; set; }

        public Int32 FsoNumber { get; set; }

        public Boolean IsCapital { get; set; }

        public TaxesGiftHeritageResults TaxesGiftHeritage { get; set; }

        public TaxesRealEstateTransferResults TaxesRealEstateTransfer { get; set; }

        public Decimal TotalTaxes { get; set; }

        public Decimal TotalTaxesCanton { get; set; }

        public Decimal TotalTaxesMunicipality { get; set; }

        public Decimal DiffTaxes { get; set; }
    }
}

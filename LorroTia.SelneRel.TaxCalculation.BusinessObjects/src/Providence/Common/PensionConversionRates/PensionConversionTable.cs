/*
 * Groups pension conversion rows under the year from which they apply; the collection is created
 * in the constructor and has only a getter, so it is never null and rows are added to it rather
 * than replaced.
 */
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates
{
    public class PensionConversionTable
    {
        public PensionConversionTable()
        {
            PensionConversionItems = new Collection<PensionConversionItem>();
        }

        public Collection<PensionConversionItem> PensionConversionItems { get; }

        public int YearValidFrom { get; set; }
    }
}

/*
 * Supplies the ISO-8859-1 encoding for tax data; each read of TaxDataEncoding asks
 * Encoding.GetEncoding for it anew.
 */
using System.Text;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Logic
{
    internal static class Tax1DataConfig
    {
        private const string TAX1_DATA_ENCODING = "ISO-8859-1";

        public static Encoding TaxDataEncoding
        {
            get
            {
                return Encoding.GetEncoding(TAX1_DATA_ENCODING);
            }
        }
    }
}

/*
 * Supplies the default text encoding, a new UTF-8 instance with no byte order mark on each read.
 */
namespace LorroTia.EvriVia.UtilitiesStandard
{
    using System.Text;

    public static class Constants
    {
        public static Encoding DefaultEncoding => new UTF8Encoding();
    }
}

/*
 * A formatter that leaves the value unchanged whatever format is given.
 */
namespace Dalronia.Publishing.Formatting.Fields
{
    class NullFormatter
    {
        public static void Apply(ref string data, string format)
        {
        }
    }
}

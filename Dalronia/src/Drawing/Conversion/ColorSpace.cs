/*
 * Declares a class whose only member is a public parameterless constructor.
 */
namespace Dalronia.Drawing.Conversion
{
    internal class ColorSpace
    {
        public ColorSpace()
        {
        }
    }
}

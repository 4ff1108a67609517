/*
 * A class with no members, holding no state and doing nothing.
 */
using Dalronia.Xml.Attributes;

namespace Dalronia.Rendering.Styles
{
    class EmptyElement
    {
    }
}

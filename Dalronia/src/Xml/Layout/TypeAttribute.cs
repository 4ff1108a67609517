// Written from its one caller (MathSchema): the parser of MathML's type attribute that the core
// attributes of every element carry. No code reads its values apart from the plain parser that
// shares its tag, so it keeps the value as it stands, as that parser does.
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Layout
{
    internal class TypeAttribute : CssValueParser
    {
        internal TypeAttribute(Tag tag, Tag altTag)
            : base(tag, altTag)
        {
        }
    }
}

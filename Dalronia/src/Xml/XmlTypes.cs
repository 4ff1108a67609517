/*
 * Declares an equatable value attribute that writes itself into a TextBuilder, plus delegates for
 * a node factory and a node comparer.
 */
namespace Dalronia.Xml
{
    internal interface IValueAttribute : System.IEquatable<IValueAttribute>
    {
        int Type { get; }

        void ToString(TextBuilder builder);
    }

    internal delegate IXmlNode NodeFactory(ElementDefinition name, IXmlNode parent, ParseContext context, string text, bool isEmpty);

    internal delegate AttributeDefinition NodeComparer(Tag first, Tag second);
}

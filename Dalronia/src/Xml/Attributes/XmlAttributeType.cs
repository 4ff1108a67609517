// Written from its caller (TableLayout reads the sheet view's boolean flags): the type number a
// parsed attribute value carries, compared with IAttributeValue.Type.
namespace Dalronia.Xml.Attributes
{
    internal static class XmlAttributeType
    {
        /// <summary>A boolean attribute read as true (the True of the core tables' boolean parser).</summary>
        public const int Boolean = 1;
    }
}

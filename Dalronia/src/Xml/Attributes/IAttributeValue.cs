using System;

namespace Dalronia.Xml.Attributes
{
    /// <summary>
    /// A parsed attribute value: keyword, number, length, string, colour, list... Type is the
    /// keyword code for keywords and one of the negative AttributeSizes codes for the others.
    /// </summary>
    internal interface IAttributeValue : IEquatable<IAttributeValue>
    {
        int Type { get; }

        void ToString(TextBuilder builder);
    }
}

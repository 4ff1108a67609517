namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic
{
    /// <summary>
    /// How a property of a data model class is written to XML.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>A value written as text with its type converter.</summary>
        Primitive,

        /// <summary>An object of a data model class, written as nested elements.</summary>
        Child,

        /// <summary>A list of data model objects, one element per item.</summary>
        ChildList,

        /// <summary>A list of values, one text element per item.</summary>
        PrimitiveChildList
    }
}

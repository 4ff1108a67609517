namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// The root class's property that holds the version a document was written with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataModelCurrentVersionAttribute : Attribute
    {
    }
}

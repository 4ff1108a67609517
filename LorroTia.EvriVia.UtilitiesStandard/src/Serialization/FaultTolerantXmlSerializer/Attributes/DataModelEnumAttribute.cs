namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// Marks an enum of a data model, listed by DataModelSerializer.GetEnumValues.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class DataModelEnumAttribute : Attribute
    {
    }
}

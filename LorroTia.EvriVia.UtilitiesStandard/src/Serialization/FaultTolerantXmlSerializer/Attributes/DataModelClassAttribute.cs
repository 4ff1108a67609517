namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// Marks a class that DataModelSerializer reads and writes; its public properties become elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DataModelClassAttribute : Attribute
    {
    }
}

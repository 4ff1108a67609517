namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// A property whose element must be present and readable; otherwise reading fails.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataModelRequiredAttribute : Attribute
    {
    }
}

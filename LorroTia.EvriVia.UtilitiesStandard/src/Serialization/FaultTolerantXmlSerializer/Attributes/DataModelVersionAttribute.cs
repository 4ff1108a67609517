namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// The current version of the data model, set on its root class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DataModelVersionAttribute : Attribute
    {
        public DataModelVersionAttribute(int version)
        {
            this.Version = version;
        }

        public int Version { get; }
    }
}

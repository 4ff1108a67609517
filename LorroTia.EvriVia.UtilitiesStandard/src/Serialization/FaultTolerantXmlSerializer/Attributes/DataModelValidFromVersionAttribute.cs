namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// The first document version that contains the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataModelValidFromVersionAttribute : Attribute
    {
        public DataModelValidFromVersionAttribute(int version)
        {
            this.Version = version;
        }

        public int Version { get; }
    }
}

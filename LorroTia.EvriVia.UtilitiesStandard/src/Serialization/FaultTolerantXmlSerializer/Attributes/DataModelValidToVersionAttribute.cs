namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes
{
    using System;

    /// <summary>
    /// The last document version that contains the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataModelValidToVersionAttribute : Attribute
    {
        public DataModelValidToVersionAttribute(int version)
        {
            this.Version = version;
        }

        public int Version { get; }
    }
}

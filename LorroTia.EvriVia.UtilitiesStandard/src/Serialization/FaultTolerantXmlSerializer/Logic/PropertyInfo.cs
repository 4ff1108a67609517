namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic
{
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    /// A property of a data model class as analysed by DataModelSerializer. Without version
    /// attributes it is valid in every version.
    /// </summary>
    public class PropertyInfo
    {
        public System.Reflection.PropertyInfo Property { get; set; }

        public string PropertyName { get; set; }

        public MethodInfo Getter { get; set; }

        public MethodInfo Setter { get; set; }

        public PropertyType PropertyType { get; set; }

        /// <summary>
        /// The simple type name of a list's items, which is also the name of their elements.
        /// </summary>
        public string ChildListItemPropertyTypeName { get; set; }

        public TypeConverter PrimitiveTypeConverter { get; set; }

        public bool Required { get; set; }

        public int ValidFromVersion { get; set; } = int.MinValue;

        public int ValidToVersion { get; set; } = int.MaxValue;
    }
}

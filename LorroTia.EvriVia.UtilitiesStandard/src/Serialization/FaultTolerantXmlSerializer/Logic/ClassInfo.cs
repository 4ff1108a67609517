namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A data model class as analysed by DataModelSerializer.
    /// </summary>
    public class ClassInfo
    {
        public string ClassName { get; set; }

        public Type ClassType { get; set; }

        public Collection<PropertyInfo> Properties { get; } = new Collection<PropertyInfo>();
    }
}

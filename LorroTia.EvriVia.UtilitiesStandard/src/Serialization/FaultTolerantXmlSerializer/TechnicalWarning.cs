namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer
{
    using System.Reflection;

    /// <summary>
    /// A value DataModelSerializer could not read, so that the user can supply it afterwards.
    /// </summary>
    public class TechnicalWarning
    {
        public TechnicalWarning(object dataObject, PropertyInfo propertyInfo, string message)
        {
            this.DataObject = dataObject;
            this.PropertyInfo = propertyInfo;
            this.Message = message;
        }

        public object DataObject { get; }

        public PropertyInfo PropertyInfo { get; }

        public string Message { get; }
    }
}

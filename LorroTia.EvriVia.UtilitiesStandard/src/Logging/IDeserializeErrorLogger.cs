namespace LorroTia.EvriVia.UtilitiesStandard.Logging
{
    using System.Reflection;

    /// <summary>
    /// Receives the problems met while DataModelSerializer reads a document, in the user's language.
    /// </summary>
    public interface IDeserializeErrorLogger
    {
        /// <summary>
        /// A problem that stops the read; an exception with the same message follows.
        /// </summary>
        void LogError(string message);

        /// <summary>
        /// A tolerated problem: the property of dataObject kept its default or previous value.
        /// </summary>
        void LogWarning(object dataObject, PropertyInfo property, string message);
    }
}

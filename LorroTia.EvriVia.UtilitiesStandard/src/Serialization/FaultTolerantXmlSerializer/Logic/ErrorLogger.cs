namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic
{
    using System.Collections.ObjectModel;
    using LorroTia.EvriVia.UtilitiesStandard.Logging;

    /// <summary>
    /// Collects the errors and technical warnings of one read.
    /// </summary>
    public class ErrorLogger : IDeserializeErrorLogger
    {
        public Collection<string> Errors { get; } = new Collection<string>();

        public Collection<TechnicalWarning> TechnicalWarnings { get; } = new Collection<TechnicalWarning>();

        /// <summary>
        /// Messages are kept in arrival order, duplicates included.
        /// </summary>
        public void LogError(string message)
        {
            this.Errors.Add(message);
        }

        /// <summary>
        /// Keeps the object with its property, so the user can supply the missing value afterwards.
        /// </summary>
        public void LogWarning(object dataObject, System.Reflection.PropertyInfo property, string message)
        {
            this.TechnicalWarnings.Add(new TechnicalWarning(dataObject, property, message));
        }
    }
}

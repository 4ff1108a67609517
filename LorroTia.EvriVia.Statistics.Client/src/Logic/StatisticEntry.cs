using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Statistics.Client.Logic
{
    /// <summary>
    /// Entry for the statistics queue
    /// </summary>
    [DataContract]
    [Serializable]
    public class StatisticEntry
    {
        /// <summary>
        /// Gets or sets the operation id.
        /// </summary>
        /// <value>
        /// The operation id.
        /// </value>
        [DataMember]
        public int OperationId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the start up time.
        /// </summary>
        /// <value>
        /// The start up time.
        /// </value>
        [DataMember]
        public DateTime StartUpTime { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        [DataMember]
        public long? Duration { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>
        /// The application version.
        /// </value>
        [DataMember]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticEntry"/> class.
        /// </summary>
        /// <param name="operationId">The operation id.</param>
        /// <param name="description">The description.</param>
        /// <param name="startUpTime">The start up time.</param>
        /// <param name="duration">The duration.</param>
        /// <param name="applicationVersion">The application version.</param>
        public StatisticEntry(int operationId, string description, DateTime startUpTime, long? duration, string applicationVersion)
        {
            // Used when an entry is recorded. The empty constructor below exists only for
            // deserialization.
            OperationId = operationId;
            Description = description;
            StartUpTime = startUpTime;
            Duration = duration;
            ApplicationVersion = applicationVersion;
        }

        /// <summary>
        /// for the serialization
        /// </summary>
        public StatisticEntry()
        {
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Statistics.Client.Logic
{
    /// <summary>
    /// Entry for the error queue
    /// </summary>
    [DataContract]
    [Serializable]
    public class StatisticsErrorEntry
    {
        /// <summary>
        /// Gets or sets the exception message.
        /// </summary>
        /// <value>
        /// The exception message.
        /// </value>
        [DataMember]
        public string ExceptionMessage { get; set; }

        /// <summary>
        /// Gets or sets the exception callstack.
        /// </summary>
        /// <value>
        /// The exception callstack.
        /// </value>
        [DataMember]
        public string ExceptionCallstack { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>
        /// The time stamp.
        /// </value>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>
        /// The application version.
        /// </value>
        [DataMember]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsErrorEntry"/> class.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="message">The message.</param>
        /// <param name="applicationVersion">The application version.</param>
        public StatisticsErrorEntry(Exception ex, string message, string applicationVersion)
        {
            // With a null exception, only the message, the time and the version are stored; both
            // exception fields stay null.
            if (ex != null)
            {
                this.ExceptionMessage = ex.Message;
                // ToString includes the type, the message, the inner exceptions and the stack
                // trace, so the full call chain is kept in the callstack field.
                this.ExceptionCallstack = ex.ToString();
            }

            // This is the local time at construction, which happens inside the background task and
            // not when LogError was called.
            this.TimeStamp = DateTime.Now;
            this.Message = message;
            this.ApplicationVersion = applicationVersion;
        }

        /// <summary>
        /// for the serialization
        /// </summary>
        public StatisticsErrorEntry()
        {
        }
    }
}

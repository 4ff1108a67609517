namespace Dalronia.Publisher
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Dalronia.Publisher;
    using Dalronia.Publisher.Logs;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Log of the Publisher SDK.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("EB762F08-78FB-4b74-A586-F6CADFBB3AA1")]
    public class APLog
        : IXmlSerializable
    {
        //==================== DATA ====================

        internal Log InnerLog;

        //==================== PUBLIC CTOR ====================

        /// <summary>
        /// Creates new instance of APLog class.
        /// </summary>
        public APLog()
        {
            // Every public member forwards to this inner log, so it must exist before any call.
            InnerLog = new Log();
        }

        //==================== PUBLIC METHODS ====================

        /// <summary>
        /// Starts new stage.
        /// </summary>
        /// <param name="stage">
        /// Name of stage.
        /// </param>
        /// <param name="weight">
        /// Weight of stage.
        /// </param>
        /// <returns>
        /// Index of stage for successive call to EndStage method.
        /// </returns>
        public int StartStage(string stage, double weight)
        {
            // Stage name must be non-empty and weight must lie within 0.0 to 1.0 before the stage
            // is opened.
            ArgumentValidator.ValidateStage(stage);
            ArgumentValidator.ValidateWeight(weight);

            // The returned depth is the value later passed to EndStage or Failed to close this
            // stage.
            return InnerLog.StartStage(stage, weight);
        }

        /// <summary>
        /// Ends stage.
        /// </summary>
        /// <param name="stageDepth">
        /// Index of stage returned by StartStage method.
        /// </param>
        public void EndStage(int stageDepth)
        {
            // No validation here; stageDepth goes straight to the inner log.
            InnerLog.EndStage(stageDepth);
        }

        /// <summary>
        /// Announces exception for stage.
        /// </summary>
        /// <param name="ex">
        /// Exception instance.
        /// </param>
        /// <param name="stageDepth">
        /// Index of stage returned by StartStage method.
        /// </param>
        public void Failed(Exception ex, int stageDepth)
        {
            // Closes the stage like EndStage but records the exception against it.
            InnerLog.EndStageWithError(ex, stageDepth);
        }

        /// <summary>
        /// Outputs information message for stage.
        /// </summary>
        /// <param name="message">
        /// Text of message.
        /// </param>
        public void Message(string message)
        {
            // Messages posted through this wrapper always carry the Unknown type and no extra
            // data.
            InnerLog.Message(APLogMessageType.Unknown, message, null);
        }

        /// <summary>
        /// Appens log to the current log.
        /// </summary>
        /// <param name="log">
        /// Instance of APLog class to be appened.
        /// </param>
        public void Add(APLog log)
        {
            ArgumentValidator.ValidateLog(log);

            // Moves the other log's top-level entries into this log's root by reference, so both
            // logs then hold the same child objects.
            foreach (IXmlSerializable2 i in log.InnerLog.Root.Entries)
                InnerLog.Root.Entries.Add(i);

            // The root end time is taken from the appended log, so TimeUsed afterwards spans from
            // this log's start to the other log's end.
            InnerLog.Root.End = log.InnerLog.Root.End;
        }

        /// <summary>
        /// Time used from start stage to end stage.
        /// </summary>
        public TimeSpan TimeUsed
        {
            get { return InnerLog.Root.TimeUsed; }
        }

        /// <summary>
        /// Underlaying Log object.
        /// </summary>
        internal Log Log
        {
            get { return InnerLog; }
        }

        /// <summary>
        /// Saves the log to specified file.
        /// </summary>
        /// <param name="path">
        /// Path to destination file. If same file exists, it will be overwritten.
        /// </param>
        public void Save(string path)
        {
            // File.Create overwrites an existing file; the stream is always closed by the overload
            // below.
            Save(File.Create(path), true);
        }

        /// <summary>
        /// Saves the log to specified stream.
        /// </summary>
        /// <param name="stream">
        /// Stream where content will be saved.
        /// </param>
        /// <param name="closeStream">
        /// Flag indicating whether the passed stream should be closed at the
        /// end of the method. Generally, you should store the log to file and
        /// set this parameter to true. Passing true as this parameter when you
        /// store it to memory stream is not good idea, because you wont be able
        /// access the memory stream later.
        /// </param>
        public void Save(Stream stream, bool closeStream)
        {
            try
            {
                XmlTextWriter xml;

                // The writer is not closed here, so a caller-owned stream stays open when
                // closeStream is false; Flush pushes the buffered XML out before returning.
                xml = new XmlTextWriter(stream, Encoding.UTF8);
                xml.Formatting = Formatting.Indented;
                xml.IndentChar = ' ';
                xml.Indentation = 3;
                xml.WriteStartDocument();

                InnerLog.WriteXml(xml);

                xml.WriteEndDocument();
                xml.Flush();
            }
            finally
            {
                // Runs even when writing throws, so a stream handed over for closing is never left
                // open.
                if (closeStream)
                    stream.Close();
            }
        }

        /// <summary>
        /// Occurs when overal percently of publish process is advance.
        /// </summary>
        public event APLogProgressHandler OnProgress
        {
            // Each handler is rebound to the inner delegate type from its own target and method;
            // removal builds an equal delegate the same way, which delegate equality matches, so
            // unsubscribing works. The same holds for the other events.
            add { InnerLog.OnProgress += (ProgressHandler)Rebind(value, typeof(ProgressHandler)); }
            remove { InnerLog.OnProgress -= (ProgressHandler)Rebind(value, typeof(ProgressHandler)); }
        }

        /// <summary>
        /// Occurs when the warning issued.
        /// </summary>
        public event APLogWarningHandler OnWarning
        {
            add { InnerLog.OnWarning += (WarningHandler)Rebind(value, typeof(WarningHandler)); }
            remove { InnerLog.OnWarning -= (WarningHandler)Rebind(value, typeof(WarningHandler)); }
        }

        /// <summary>
        /// Occurs when the message posted to log.
        /// </summary>
        public event APLogMessageHandler OnMessage
        {
            add { InnerLog.OnMessage += (MessageHandler)Rebind(value, typeof(MessageHandler)); }
            remove { InnerLog.OnMessage -= (MessageHandler)Rebind(value, typeof(MessageHandler)); }
        }

        /// <summary>
        /// Occurs when the new stage starts.
        /// </summary>
        public event APLogStageHandler OnStartStage
        {
            add { InnerLog.OnStartStage += (StageHandler)Rebind(value, typeof(StageHandler)); }
            remove { InnerLog.OnStartStage -= (StageHandler)Rebind(value, typeof(StageHandler)); }
        }

        /// <summary>
        /// Occurs when the stage ends.
        /// </summary>
        public event APLogStageHandler OnEndStage
        {
            add { InnerLog.OnEndStage += (StageHandler)Rebind(value, typeof(StageHandler)); }
            remove { InnerLog.OnEndStage -= (StageHandler)Rebind(value, typeof(StageHandler)); }
        }

        //==================== PRIVATE MEMBERS ====================

        private static Delegate Rebind(Delegate value, Type type)
        {
            Delegate result = null;
            foreach (Delegate d in value.GetInvocationList())
                result = Delegate.Combine(result, Delegate.CreateDelegate(type, d.Target, d.Method));
            return result;
        }

        #region (removed from documentation)
        XmlSchema IXmlSerializable.GetSchema()
        {
            // Returning null is the usual choice for IXmlSerializable; the schema is not described
            // here.
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            InnerLog.ReadXml(reader);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            InnerLog.WriteXml(writer);
        }
        #endregion
    }
}

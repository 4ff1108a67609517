/*
 * Records the course of a processing run as a tree of timed stages holding messages, warnings and
 * errors, and writes or reads that tree as XML. Log keeps a current stage and a stack of its
 * ancestors: StartStage pushes the current stage and makes a child current, EndStage pops back,
 * and Message, Warning and EndStageWithError append entries to the current stage. Equal messages
 * and warnings are also counted in dictionaries, so repeats share one entry object whose Count
 * grows. Overall progress is a 0..1 fraction built from stage weights multiplied down the tree and
 * reported through OnProgress whenever it moves into a new hundredth. Each entry class writes its
 * own element, and LogStage.ReadXml picks the class to read from the element name, rebuilding the
 * same tree.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Runtime.Serialization;
using System.Xml.Schema;

using Dalronia.Publisher.Logs;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia
{
	#region LogMessage
	/// <summary>
	/// Equality and hash use only type, message and source, so the Log dictionary merges repeats;
	/// Count is left out, so raising it does not disturb lookup.
	/// </summary>
	class LogMessage : IXmlSerializable2, IEquatable<LogMessage>
	{
		/// <summary>
		/// A null or empty attribute reads as Unknown; "unknown" is the only name accepted, and any
		/// other text throws.
		/// </summary>
		private static APLogMessageType StringToType(string mode)
		{
			if (string.IsNullOrEmpty(mode))
				return APLogMessageType.Unknown;
			switch (mode)
			{
				case "unknown":
					return APLogMessageType.Unknown;
				default:
					throw new NotImplementedException("LogWarning");
			}
		}
		/// <summary>
		/// Only Unknown has a name here; any other type throws, and WriteXml throws with it.
		/// </summary>
		private static string TypeToString(APLogMessageType type)
		{
			switch (type)
			{
				case APLogMessageType.Unknown:
					return "unknown";
				default:
					throw new NotImplementedException("LogMessage");
			}
		}
		/// <summary>
		/// Occurrence count written as the count attribute; Log.Message raises it on the shared
		/// instance each time an equal message is logged.
		/// </summary>
		internal int Count;
		private string message;
		private string source;
		private APLogMessageType type;
		internal LogMessage(APLogMessageType type, string message, string source)
		{
			this.type = type;
			this.message = message;
			this.source = source;
		}
		/// <summary>
		/// Used by LogStage.ReadXml, which fills the fields afterwards; message and source start as
		/// string.Empty.
		/// </summary>
		internal LogMessage() : this(APLogMessageType.Unknown, string.Empty, string.Empty) { }
		public string Message { get { return message; } }
		public string Source { get { return source; } }
		public APLogMessageType Type { get { return type; } }
		public bool Equals(LogMessage other)
		{
			if (object.ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(other, this))
				return true;
			return type == other.type && string.Equals(message, other.message) && string.Equals(source, other.source);
		}
		public override bool Equals(object obj)
		{
			return this.Equals(obj as LogMessage);
		}
		public override int GetHashCode()
		{
			// Combines the same three fields Equals compares, so equal messages land in the same
			// bucket.
			return type.GetHashCode() ^ CommonUtilities.GetHashCode(message) ^ CommonUtilities.GetHashCode(source);
		}
		public override string ToString()
		{
			// Log passes string.Empty for a missing source, so those entries take the second form,
			// e.g. "Message: x in ".
			if (source == null)
				return string.Format("Message: {0}", message);
			return string.Format("Message: {0} in {1}", message, source);
		}
		public void WriteXml(XmlWriter writer)
		{
			// <log-message message-type="unknown" count="5">
			//		<message>message<message>
			//		<source>source<source>
			// </log-message>

			writer.WriteStartElement("log-message");
			// TypeToString runs before anything else is written for this element, so an unnamed
			// type throws after only the start tag has been written.
			writer.WriteAttributeString("message-type", TypeToString(type));
			// ReadXml restores this; a missing or unparsable count reads back as 1.
			writer.WriteAttributeString("count", Count.ToString());

			writer.WriteStartElement("message");
			writer.WriteString(message);
			writer.WriteEndElement();

			// The source element is left out when empty; on reading, the source then stays
			// string.Empty from the default constructor.
			if (!string.IsNullOrEmpty(source))
			{
				writer.WriteStartElement("source");
				writer.WriteString(source);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
		public void ReadXml(XmlReader reader)
		{
			// <log-message message-type="unknown" count="5">
			//		<message>message<message>
			//		<source>source<source>
			// </log-message>

			this.type = StringToType(reader.GetAttribute("message-type"));
			// TryParse sets Count to 0 on failure, so the fallback to 1 has to come after it.
			if (!int.TryParse(reader.GetAttribute("count"), out Count))
				Count = 1;

			// The reader starts on the log-message start tag; each Read steps to the next child
			// node until this element's end tag.
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// ReadString leaves the reader on the child's end tag, so the next Read
						// here reaches the following sibling.
						if (reader.Name == "message")
							message = ReadString(reader);
						else if (reader.Name == "source")
							source = ReadString(reader);
						else
							throw new SerializationException("Corrupted file.");
						break;
					// Reading stops on our own end tag; the caller's next Read moves on to the next
					// sibling.
					case XmlNodeType.EndElement:
						return;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						// Text directly inside log-message and any other node kind are rejected.
						throw new SerializationException("Corrupted file.");
				}
			}
		}
		/// <summary>
		/// Reads the text of one child element and stops on its end tag. An empty element throws,
		/// so a message written with empty text cannot be read back.
		/// </summary>
		private string ReadString(XmlReader reader)
		{
			// <message>message<message>
			string result = string.Empty;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Text:
						// If a comment splits the text, only the last text node is kept.
						result = reader.Value;
						break;
					case XmlNodeType.EndElement:
						if (!string.IsNullOrEmpty(result))
							return result;
						throw new SerializationException("Corrupted file.");
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						throw new SerializationException("Corrupted file.");
				}
			}

			// Input ending before the end tag means the element was cut off.
			throw new SerializationException("Corrupted file.");
		}
	}
	#endregion
	#region LogStage
	/// <summary>
	/// Node of the stage tree: weights, times, display mode and an ordered list of child entries,
	/// which may be nested stages, messages, warnings or errors.
	/// </summary>
	class LogStage :
		IXmlSerializable2
	{
		/// <summary>
		/// Share of the parent stage this stage covers, as passed to StartStage.
		/// </summary>
		internal double Weight;
		/// <summary>
		/// Share of the whole run, fixed at construction: Weight times the parent's FullWeight.
		/// Example: a 0.5 stage inside a 0.2 stage under the root (1) gets 0.5 × 0.2 × 1 = 0.1.
		/// </summary>
		internal readonly double FullWeight;
		/// <summary>
		/// Ranges 0 to 1; AdvanceProgress and the ending of child stages raise it, capped at 1.
		/// </summary>
		internal double ElapsedWeight; // relative of this stage

		private string description;
		/// <summary>
		/// Entries in the order they were logged; WriteXml writes them in that order.
		/// </summary>
		private readonly List<IXmlSerializable2> items = new List<IXmlSerializable2>();
		private LogStageMode mode;

		internal DateTime StartTimeValue;
		internal DateTime EndTimeValue;

		internal LogStage(LogStage parent, double weight, string description)
		{
			this.Weight = weight;
			this.description = description;
			if (parent == null)
				this.FullWeight = weight;
			else
				this.FullWeight = weight * parent.FullWeight;
		}

		/// <summary>
		/// Used when reading: with no parent and weight 0, FullWeight is 0, and as a readonly field
		/// ReadXml cannot restore it.
		/// </summary>
		internal LogStage() : this(null, 0, "") { }

		public DateTime StartTime { get { return StartTimeValue; } set { StartTimeValue = value; } }
		public DateTime End { get { return EndTimeValue; } set { EndTimeValue = value; } }
		public string Description { get { return description; } }
		public LogStageMode Mode { get { return mode; } set { mode = value; } }

		/// <summary>
		/// While the stage is open, EndTimeValue is still default(DateTime), so the span is
		/// negative.
		/// </summary>
		public TimeSpan TimeUsed { get { return EndTimeValue - StartTimeValue; } }
		public List<IXmlSerializable2> Entries { get { return items; } }

		public override string ToString()
		{
			return string.Format("Stage: {0}(time used : {1:f3}sec)", description, TimeUsed.TotalSeconds);
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("log-stage");
			writer.WriteAttributeString("description", description);
			writer.WriteAttributeString("mode", StageModeToString(mode));
			// DateTime.ToString uses the current culture's format; ReadXml parses it back with
			// DateTime.TryParse.
			writer.WriteAttributeString("start-time", StartTimeValue.ToString());
			writer.WriteAttributeString("end-time", EndTimeValue.ToString());
			// Nested stages write their own subtrees here, so the whole tree comes out as nested
			// elements.
			foreach (IXmlSerializable2 item in this.items)
			{
				item.WriteXml(writer);
			}
			writer.WriteEndElement();
		}

		public void ReadXml(XmlReader reader)
		{
			//<log-stage description="2.1.XmlInfosetProcessing" mode="transparent" start-time="0" end-time="44316787">
			//  <log-message message-type="unknown" count="4">
			//  <message></message>
			//  <source></source>
			//  </log-message>
			//<log-stage>

			this.description = reader.GetAttribute("description");
			this.mode = StringToStageMode(reader.GetAttribute("mode"));
			// A missing or unparsable time falls back to the moment of reading.
			if (!DateTime.TryParse(reader.GetAttribute("start-time"), out StartTimeValue))
				StartTimeValue = DateTime.Now;
			if (!DateTime.TryParse(reader.GetAttribute("end-time"), out EndTimeValue))
				EndTimeValue = DateTime.Now;
			// A self-closing stage has no end tag, so looping here would consume the parent's
			// following nodes.
			if (reader.IsEmptyElement)
				return;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						IXmlSerializable2 item;
						// The element name selects the entry class; that class's ReadXml then
						// consumes everything up to its own end tag.
						switch (reader.Name)
						{
							case "log-stage":
								item = new LogStage();
								break;
							case "log-message":
								item = new LogMessage();
								break;
							case "log-warning":
								item = new LogWarning();
								break;
							case "log-error":
								item = new LogError();
								break;
							default:
								throw new SerializationException("Corrupted file.");
						}
						item.ReadXml(reader);
						// Entries read are appended, so reading into a stage that already has
						// entries keeps them ahead of the new ones.
						items.Add(item);
						break;
					// Like the entry readers, this does not step past its own end tag; the parent
					// loop's next Read moves on.
					case XmlNodeType.EndElement:
						return;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						throw new SerializationException("Corrupted file.");
				}
			}
		}

		private string StageModeToString(LogStageMode mode)
		{
			switch (mode)
			{
				case LogStageMode.Invisible:
					return "invisible";
				case LogStageMode.Normal:
					return "normal";
				case LogStageMode.Transparent:
					return "transparent";
				default:
					// Only the three known modes have names; any other value throws.
					throw new NotImplementedException("LogStage.");
			}
		}

		private LogStageMode StringToStageMode(string mode)
		{
			// A missing mode reads as Normal.
			if (string.IsNullOrEmpty(mode))
				return LogStageMode.Normal;
			switch (mode)
			{
				case "invisible":
					return LogStageMode.Invisible;
				case "normal":
					return LogStageMode.Normal;
				case "transparent":
					return LogStageMode.Transparent;
				default:
					throw new NotImplementedException("LogStage.");
			}
		}
	}
	#endregion
	#region LogWarning
	/// <summary>
	/// Same shape, equality and XML handling as LogMessage, but with four named warning types and a
	/// warning-type attribute on a log-warning element.
	/// </summary>
	class LogWarning : IXmlSerializable2, IEquatable<LogWarning>
	{
		private static APLogWarningType StringToType(string mode)
		{
			if (string.IsNullOrEmpty(mode))
				return APLogWarningType.Unknown;
			switch (mode)
			{
				case "unknown":
					return APLogWarningType.Unknown;
				case "css-attribute":
					return APLogWarningType.CssAttribute;
				case "fo-attribute":
					return APLogWarningType.FoAttribute;
				// The name contains spaces and must match exactly; TypeToString writes the same
				// string.
				case "image not found":
					return APLogWarningType.ImageNotFound;
				default:
					throw new NotImplementedException("LogWarning");
			}
		}
		private static string TypeToString(APLogWarningType type)
		{
			switch (type)
			{
				case APLogWarningType.Unknown:
					return "unknown";
				case APLogWarningType.CssAttribute:
					return "css-attribute";
				case APLogWarningType.FoAttribute:
					return "fo-attribute";
				case APLogWarningType.ImageNotFound:
					return "image not found";
				default:
					throw new NotImplementedException("LogWarning");
			}
		}
		/// <summary>
		/// Raised by Log.Warning on the shared instance like LogMessage.Count; not part of
		/// equality.
		/// </summary>
		internal int Count;
		private string message;
		private string source;
		private APLogWarningType type;
		internal LogWarning(APLogWarningType type, string message, string source)
		{
			this.message = message;
			this.type = type;
			this.source = source;
		}
		internal LogWarning() : this(APLogWarningType.Unknown, string.Empty, string.Empty) { }
		public string Message { get { return message; } }
		public string Source { get { return source; } }
		public APLogWarningType Type { get { return type; } }
		public bool Equals(LogWarning other)
		{
			if (object.ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(other, this))
				return true;
			return type == other.type && string.Equals(message, other.message) && string.Equals(source, other.source);
		}
		public override bool Equals(object obj)
		{
			return this.Equals(obj as LogWarning);
		}
		public override int GetHashCode()
		{
			return type.GetHashCode() ^ CommonUtilities.GetHashCode(message) ^ CommonUtilities.GetHashCode(source);
		}
		public override string ToString()
		{
			if (source == null)
				return string.Format("Warning: {0}", message);
			return string.Format("Warning: {0} in {1}", message, source);
		}
		public void WriteXml(XmlWriter writer)
		{
			// <log-warning warning-type="unknown" count="5">
			//		<message>message<message>
			//		<source>source<source>
			// </log-warning>

			writer.WriteStartElement("log-warning");
			writer.WriteAttributeString("warning-type", TypeToString(type));
			writer.WriteAttributeString("count", Count.ToString());

			writer.WriteStartElement("message");
			writer.WriteString(message);
			writer.WriteEndElement();

			if (!string.IsNullOrEmpty(source))
			{
				writer.WriteStartElement("source");
				writer.WriteString(source);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
		public void ReadXml(XmlReader reader)
		{
			// <log-warning warning-type="unknown" count="5">
			//		<message>message<message>
			//		<source>source<source>
			// </log-warning>

			this.type = StringToType(reader.GetAttribute("warning-type"));
			// TryParse sets Count to 0 on failure, so the fallback to 1 has to come after it.
			if (!int.TryParse(reader.GetAttribute("count"), out Count))
				Count = 1;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// ReadString stops on the child's end tag, so the next Read continues with
						// the following sibling.
						if (reader.Name == "message")
							message = ReadString(reader);
						else if (reader.Name == "source")
							source = ReadString(reader);
						else
							throw new SerializationException("Corrupted file.");
						break;
					case XmlNodeType.EndElement:
						return;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						throw new SerializationException("Corrupted file.");
				}
			}
		}
		/// <summary>
		/// Behaves like LogMessage.ReadString: empty text throws, and the last text node wins.
		/// </summary>
		private string ReadString(XmlReader reader)
		{
			// <message>message<message>
			string result = string.Empty;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Text:
						result = reader.Value;
						break;
					case XmlNodeType.EndElement:
						if (!string.IsNullOrEmpty(result))
							return result;
						throw new SerializationException("Corrupted file.");
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						throw new SerializationException("Corrupted file.");
				}
			}

			throw new SerializationException("Corrupted file.");
		}
	}
	#endregion
	/// <summary>
	/// Entry wrapping an exception; only its Message is written, and reading builds a plain
	/// Exception from that text, so the original type and stack trace are not carried over.
	/// </summary>
	class LogError : IXmlSerializable2
	{
		private Exception exception;

		internal LogError(Exception exception)
		{
			this.exception = exception;
		}

		/// <summary>
		/// Leaves the exception null; Equals, GetHashCode, ToString and WriteXml use it, so ReadXml
		/// has to fill it first.
		/// </summary>
		internal LogError() : this(null) { }

		public Exception Exception { get { return exception; } }

		public bool Equals(LogError other)
		{
			if (object.ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(other, this))
				return true;
			// Exception does not override Equals, so this compares exception references unless a
			// derived type overrides it.
			return this.exception.Equals(other.exception);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as LogError);
		}

		public override int GetHashCode()
		{
			return this.exception.GetHashCode();
		}

		public override string ToString()
		{
			return this.exception.Message;
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("log-error");
			writer.WriteString(this.exception.Message);
			writer.WriteEndElement();
		}

		public void ReadXml(XmlReader reader)
		{
			bool reading = true;
			string result = string.Empty;
			// reading is tested before Read, so the loop stops on the end tag.
			while (reading != false && reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Text:
						result = reader.Value;
						break;
					case XmlNodeType.EndElement:
						reading = false;
						break;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						throw new SerializationException("Corrupted file.");
				}
			}

			// With start and end tags but no text between them, the message is empty rather than
			// an error, unlike the message and warning readers.
			this.exception = new Exception(result);
		}
	}
	/// <summary>
	/// Central logger: one instance owns the stage tree, the counting dictionaries, the enable
	/// switches and the event handlers for one run.
	/// </summary>
	class Log
	{
		#region Logging

		/// <summary>
		/// Default for message types with no explicit setting in typedMessages; off at start, so
		/// messages are dropped until enabled.
		/// </summary>
		private bool writeAll = false;
		private MessageHandler onMessage;
		private WarningHandler onWarning;

		private LogStage root;
		private LogStage current;
		private StageHandler onEndStage;
		private StageHandler onStartStage;
		/// <summary>
		/// Overall progress from 0 to 1 for the run; restarts at 0 when a stage starts with no
		/// current stage.
		/// </summary>
		private double stageDone = 0;
		private ProgressHandler onProgress;

		/// <summary>
		/// Each distinct message mapped to its occurrence count; the key object is the one shared
		/// by every stage entry of that message.
		/// </summary>
		private readonly ChainedDictionary<LogMessage, int> messages = new ChainedDictionary<LogMessage, int>();
		private readonly ChainedDictionary<APLogMessageType, bool> typedMessages = new ChainedDictionary<APLogMessageType, bool>();
		private readonly ChainedDictionary<LogWarning, int> warnings = new ChainedDictionary<LogWarning, int>();
		private readonly ChainedDictionary<APLogWarningType, bool> typedWarnings = new ChainedDictionary<APLogWarningType, bool>();
		/// <summary>
		/// Master switch for warnings, on by default; when off, no warning is recorded whatever its
		/// type setting.
		/// </summary>
		private bool isIssueEnabled = true;
		/// <summary>
		/// Ancestors of the current stage, innermost on top; its Count is the depth StartStage
		/// returns.
		/// </summary>
		private readonly Stack<LogStage> stages = new Stack<LogStage>();
		/// <summary>
		/// Stages started while there is no current stage, i.e. after EndStage has closed the root.
		/// </summary>
		private readonly List<LogStage> roots = new List<LogStage>();
		/// <summary>
		/// OnProgress fires only when the integer part of stageDone × 100 changes.
		/// </summary>
		private const int positionSteps = 100;
		#endregion


		public Log()
		{
			// The root has weight 1, so a direct child's FullWeight equals its own weight; the
			// root stays current until a stage is started.
			root = current = new LogStage(null, 1, "root");
			root.StartTimeValue = DateTime.Now;
			root.Mode = LogStageMode.Transparent;
		}

		#region Logging

		public bool MessagesEnabled
		{
			get { return writeAll; }
			set { writeAll = value; }
		}

		public void EnableMessage(APLogMessageType type)
		{
			// An explicit per-type setting overrides MessagesEnabled in either direction.
			typedMessages[type] = true;
		}

		public void DisableMessage(APLogMessageType type)
		{
			typedMessages[type] = false;
		}

		public event MessageHandler OnMessage
		{
			// Lock-free add: Delegate.Combine is retried until CompareExchange finds the field
			// unchanged, so a concurrent add or remove is not lost; every event here uses the same
			// pattern.
			add
			{
				MessageHandler a = onMessage;
				MessageHandler b;
				do
				{
					b = a;
					MessageHandler c = (MessageHandler)Delegate.Combine(b, value);
					a = Interlocked.CompareExchange(ref onMessage, c, b);
				} while (a != b);
			}
			remove
			{
				MessageHandler a = onMessage;
				MessageHandler b;
				do
				{
					b = a;
					MessageHandler c = (MessageHandler)Delegate.Remove(b, value);
					a = Interlocked.CompareExchange(ref onMessage, c, b);
				} while (a != b);
			}
		}

		public void Message(APLogMessageType type, string message, object source)
		{
			// Handlers see every message, disabled types included, because they are called before
			// the enable check.
			if (onMessage != null)
				onMessage(type, message, source);
			if (!IsMessageEnabled(type))
				return;
			// A null source becomes string.Empty, so equal messages without a source compare
			// equal.
			LogMessage logMessage = new LogMessage(type, message, source == null ? string.Empty : source.ToString());
			int hash = messages.GetHashCode(logMessage);
			// FindEntry gives -1 when absent; otherwise the stored key replaces the new instance
			// so one object accumulates the count.
			int index = messages.FindEntry(logMessage, hash);
			if (index == -1)
				messages.Insert(hash, logMessage, 1);
			else
			{
				logMessage = messages.Entries[index].Key;
				messages.Entries[index].value++;
			}
			// Example: the first "x" is inserted with value 1 and its Count goes 0→1; an equal "x"
			// later finds it, value becomes 2 and the same object's Count becomes 2.
			logMessage.Count++;
			// After the root stage has ended, current is null and messages are only counted.
			if (current != null)
				current.Entries.Add(logMessage);
		}

		private bool IsMessageEnabled(APLogMessageType type)
		{
			// An explicit per-type setting wins; other types follow MessagesEnabled.
			if (typedMessages.TryGetValue(type, out bool enabled))
				return enabled;
			return writeAll;
		}

		#endregion

		#region Issue Logging

		public bool WarningsEnabled
		{
			get { return isIssueEnabled; }
			set { isIssueEnabled = value; }
		}

		public void EnableWarning(APLogWarningType type)
		{
			typedWarnings[type] = true;
		}

		public event WarningHandler OnWarning
		{
			add
			{
				WarningHandler a = onWarning;
				WarningHandler b;
				do
				{
					b = a;
					WarningHandler c = (WarningHandler)Delegate.Combine(b, value);
					a = Interlocked.CompareExchange(ref onWarning, c, b);
				} while (a != b);
			}
			remove
			{
				WarningHandler a = onWarning;
				WarningHandler b;
				do
				{
					b = a;
					WarningHandler c = (WarningHandler)Delegate.Remove(b, value);
					a = Interlocked.CompareExchange(ref onWarning, c, b);
				} while (a != b);
			}
		}

		public void DisableWarning(APLogWarningType type)
		{
			typedWarnings[type] = false;
		}

		public void Warning(APLogWarningType type, string message, object source)
		{
			// Unlike Message, handlers are called only for warnings that pass the enable check.
			if (IsWarningEnabled(type))
			{
				if (onWarning != null)
					onWarning(type, message, source);
				// Equal warnings are merged exactly as in Message: the stored instance is reused,
				// its dictionary value and Count both rise, and it is added to the current stage
				// again.
				LogWarning warning = new LogWarning(type, message, source == null ? string.Empty : source.ToString());
				int hash = warnings.GetHashCode(warning);
				int index = warnings.FindEntry(warning, hash);
				if (index == -1)
					warnings.Insert(hash, warning, 1);
				else
				{
					warning = warnings.Entries[index].Key;
					warnings.Entries[index].value++;
				}
				warning.Count++;
				if (current != null)
					current.Entries.Add(warning);
			}
		}

		public void WarningInXml(APLogWarningType type, string message, IXmlNode context, IXmlLineInfo lineInfo, NumberReader attrValue, AttributeDefinition attr)
		{
			// A disabled type also lands in the else branch, where Warning's own check drops it.
			if (IsWarningEnabled(type) && attr != null && context != null)
			{
				if (lineInfo != null && lineInfo.HasLineInfo())
				{
					// The source reads as attr="value" in <element../>, plus line and position
					// when the reader supplied them.
					Warning(type, message, string.Format("{0}=\"{1}\" in <{2}../> at line {3} pos {4}",
						(object)attr, attrValue, context.Name, lineInfo.LineNumber, lineInfo.LinePosition));
				}
				else
				{
					Warning(type, message, string.Format("{0}=\"{1}\" in <{2}../>",
						(object)attr, attrValue, context.Name));
				}
			}
			else
			{
				// Without an attribute or context there is no source, which Warning turns into
				// string.Empty.
				Warning(type, message, null);
			}
		}

		private bool IsWarningEnabled(APLogWarningType type)
		{
			// The master switch comes first; a type with no explicit setting counts as enabled,
			// the reverse of the default for messages.
			if (!isIssueEnabled)
				return false;
			if (!typedWarnings.TryGetValue(type, out bool enabled))
				return true;
			return enabled;
		}

		#endregion

		public LogStage Root
		{
			get { return root; }
		}
		#region Stages Logging

		public event StageHandler OnEndStage
		{
			add
			{
				StageHandler a = onEndStage;
				StageHandler b;
				do
				{
					b = a;
					StageHandler c = (StageHandler)Delegate.Combine(b, value);
					a = Interlocked.CompareExchange(ref onEndStage, c, b);
				} while (a != b);
			}
			remove
			{
				StageHandler a = onEndStage;
				StageHandler b;
				do
				{
					b = a;
					StageHandler c = (StageHandler)Delegate.Remove(b, value);
					a = Interlocked.CompareExchange(ref onEndStage, c, b);
				} while (a != b);
			}
		}

		public void EndStage(int stageDepth)
		{
			// stageDepth is the value StartStage returned for the stage to close, so inner stages
			// still open are closed too. Example: A started at depth 1, B at 2; EndStage(1) closes
			// B (stack 2→1), then A (1→0), and stops since 0 < 1, leaving the root current.
			// EndStage(0) with only the root open closes the root.
			while (stages.Count >= stageDepth)
			{
				LogStage end = current;
				// Marks the rest of the stage as done. Example: FullWeight 0.2 and ElapsedWeight
				// 0.25 add 0.75 × 0.2 = 0.15 to overall progress.
				AdvanceProgress(1 - current.ElapsedWeight);
				current.EndTimeValue = DateTime.Now;
				if (stages.Count > 0)
				{
					if (onEndStage != null)
						onEndStage(end.Description, current.Description, current.Weight);
					current = stages.Pop();
					// The parent's share grows by the child's Weight, so when the parent ends its
					// own AdvanceProgress adds only what the children left. Example: parent
					// FullWeight 0.5 after a child of Weight 0.6 has 0.4 × 0.5 = 0.2 left to add.
					current.ElapsedWeight = Math.Min(current.ElapsedWeight + end.Weight, 1);
				}
				else
				{
					if (onEndStage != null)
						onEndStage(end.Description, null, end.Weight);
					// With no ancestor left there is no current stage; later entries are only
					// counted, and the next StartStage opens a new top-level stage.
					current = null;
					break;
				}
			}
			// The stage that becomes current gets its end time refreshed, so its TimeUsed runs up
			// to now.
			if (current != null)
				current.EndTimeValue = DateTime.Now;


		}

		public event StageHandler OnStartStage
		{
			add
			{
				StageHandler a = onStartStage;
				StageHandler b;
				do
				{
					b = a;
					StageHandler c = (StageHandler)Delegate.Combine(b, value);
					a = Interlocked.CompareExchange(ref onStartStage, c, b);
				} while (a != b);
			}
			remove
			{
				StageHandler a = onStartStage;
				StageHandler b;
				do
				{
					b = a;
					StageHandler c = (StageHandler)Delegate.Remove(b, value);
					a = Interlocked.CompareExchange(ref onStartStage, c, b);
				} while (a != b);
			}
		}

		public int StartStage(string description, double weight)
		{
			// FullWeight is taken from the current stage, so weight is a share of the parent; with
			// no current stage the new stage's FullWeight equals weight.
			LogStage stage = new LogStage(current, weight, description);
			stage.StartTimeValue = DateTime.Now;
			if (current != null)
			{
				current.Entries.Add(stage);
				// The parent is pushed before current changes, so the Count returned below is the
				// new stage's depth: 1 for a direct child of the root.
				stages.Push(current);
			}
			else
			{
				roots.Add(stage);
				// A stage started with no current stage begins a separate run, so overall progress
				// restarts.
				stageDone = 0;
			}
			if (onStartStage != null)
				onStartStage(stage.Description, current == null ? null : current.Description, stage.Weight);
			current = stage;
			return stages.Count;
		}

		public int StageDepth { get { return stages.Count; } }
		public double Progress { get { return stageDone; } }
		public event ProgressHandler OnProgress
		{
			add
			{
				ProgressHandler a = onProgress;
				ProgressHandler b;
				do
				{
					b = a;
					ProgressHandler c = (ProgressHandler)Delegate.Combine(b, value);
					a = Interlocked.CompareExchange(ref onProgress, c, b);
				} while (a != b);
			}
			remove
			{
				ProgressHandler a = onProgress;
				ProgressHandler b;
				do
				{
					b = a;
					ProgressHandler c = (ProgressHandler)Delegate.Remove(b, value);
					a = Interlocked.CompareExchange(ref onProgress, c, b);
				} while (a != b);
			}
		}


		public void AdvanceProgress(double used)
		{
			// used is a share of the current stage, scaled by FullWeight for the overall figure; a
			// current stage must be open. Example: FullWeight 0.2, used 0.5, stageDone 0.30
			// becomes 0.40, the position moves 30→40, so OnProgress fires.
			int oldPosition = (int)(stageDone * positionSteps);
			stageDone = Math.Min(stageDone + used * current.FullWeight, 1);
			current.ElapsedWeight = Math.Min(current.ElapsedWeight + used, 1);
			if (oldPosition != (int)(stageDone * positionSteps) && onProgress != null)
				onProgress(current.Description, current.ElapsedWeight, stageDone);
		}
		#endregion


		public void EndStageWithError(Exception ex, int stageDepth)
		{
			// The error is attached to the innermost open stage, before stages are closed down to
			// stageDepth.
			current.Entries.Add(new LogError(ex));
			EndStage(stageDepth);
		}

		public void ReadXml(XmlReader reader)
		{
			// Reads until an end tag closes the enclosing element or input ends; each log-stage
			// found is read into the existing root, overwriting its attributes and appending its
			// entries.
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == "log-stage")
							root.ReadXml(reader);
						else
							throw new SerializationException("Corrupted file.");
						break;
					case XmlNodeType.EndElement:
						return;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						break;
					default:
						throw new SerializationException("Corrupted file.");
				}
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// Writes the root stage and, recursively, every stage and entry under it.
			root.WriteXml(writer);
		}
	}
}

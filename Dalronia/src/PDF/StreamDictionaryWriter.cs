using System.Collections.Generic;
using System.IO;

using Dalronia.PDF.Input.CosLevel;

namespace Dalronia.PDF
{
	/// <summary>
	/// Dictionary entries with optional stream data
	/// </summary>
	internal class StreamDictionaryWriter
	{
	    
	    private readonly Dictionary<string, string> entries;
	    private readonly Stream stream;
		/// <summary>
		/// Create dictionary without stream
		/// </summary>
		/// <param name="entries">Dictionary entries</param>
		internal StreamDictionaryWriter(Dictionary<string, string> entries)
		{
			this.entries = entries;
		}
		
		/// <summary>
		/// Create dictionary with stream
		/// </summary>
		/// <param name="entries">Dictionary entries</param>
		/// <param name="stream">Stream to read from</param>
		internal StreamDictionaryWriter(Dictionary<string, string> entries, Stream stream)
		{
			this.entries = entries;
			this.stream	= stream;
		}

		/// <summary>
		/// Save dictionary and stream to file
		/// </summary>
		public static void Write(PdfContentWriter writer, object value)
		{
			// Anything that is not this writer type is ignored without output.
			StreamDictionaryWriter stub = value as StreamDictionaryWriter;
			if(stub == null)
				return;
			// Placeholder object written as the value of the length entry, then written again
			// after the body next to the real length, so the writer can match the two.
			object tag = new object();
			long length = 0;
			// Skips output when there are no entries and no stream, and also when entries is null;
			// with no entries but a stream, the body is still written.
			if(stub.entries == null || stub.entries.Count == 0 && stub.stream == null)
				return;
			
			writer.BeginDictionary();
			foreach(string key in stub.entries.Keys)
			{
				writer.CurrentDictionary.WriteEntry(key, stub.entries[key]);
			}
			// The length entry is added only when a body follows.
			if(stub.stream != null)
			writer.CurrentDictionary.AddReference(PdfKeys.Length, tag);
			
			writer.CurrentDictionary.Close();
			// The writer returns the number of bytes written, which becomes the value of the
			// length entry.
			if(stub.stream != null)
				length = writer.WriteEmbeddedStream(stub.stream, true, true);
			writer.EndObject();
			if(stub.stream != null)
			{
				writer.BeginObject(tag);
				writer.AppendNumber(length);
				writer.EndObject();
			}
		}
	}
}

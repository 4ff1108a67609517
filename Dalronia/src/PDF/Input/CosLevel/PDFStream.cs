using System;
using System.IO;

using Dalronia.Collections;
using Toolkit.Support.Compression;

namespace Dalronia.PDF.Input.CosLevel
{
	internal class PDFStream : PDFDirect
	{
		/// <summary>
		/// Integer key the dictionary uses for the filter entry, since lookups go by number rather
		/// than by name text.
		/// </summary>
		private const int FilterKey = 92;

		private PDFDict dict;
		private Stream stream;
		private int length;
		
		/// <summary>
		/// Init stream data
		/// </summary>
		public PDFStream(PDFDocument document):base(document)
		{
			dict		= new PDFDict(document);
		}

		/// <summary>
		/// Create PDF stream
		/// </summary>
		/// <param name="dict">PDF hash</param>
		/// <param name="beginStream">Stream from </param>
		/// <param name="beginPosition">Position in input stream</param>
		/// <param name="streamLength">Stream length</param>
		/// <param name="document">Parrent document</param>
		public PDFStream(PDFDict dict, Stream beginStream, long beginPosition, long streamLength, PDFDocument document):base(document)
		{
			this.dict 	= dict;
			// The length is clamped to the bytes left after the start position, so a declared
			// length past the end of the input reads only what exists. Example: input length 100,
			// start 90, declared 50 gives 10 bytes.
			long available = Math.Max(0L, beginStream.Length - beginPosition);
			this.length 	= (int) Math.Min(Math.Max(0L, streamLength), available);
			// The caller's position is saved and restored so reading the body does not disturb the
			// parser.
			long pos 	= beginStream.Position;
			beginStream.Seek(beginPosition, SeekOrigin.Begin);
			byte[] data = new byte[length];
			beginStream.Read(data, 0, length);
			stream 		= new MemoryStream();
			stream.Write(data, 0, data.Length);
			beginStream.Seek(pos, SeekOrigin.Begin);
			// Rewound so later readers start at the first byte of the body.
			stream.Seek(0,SeekOrigin.Begin);
		}

		/// <summary>
		/// Get PDF dict
		/// </summary>
		public PDFDict Dictionary
		{
			get{return dict;}
		}
		

		/// <summary>
		/// Get sream
		/// </summary>
		public Stream Stream
		{
			get{return stream;}
		}


		/// <summary>
		/// Both this object's stream and the one given are rewound, because each filter stage reads
		/// from the start.
		/// </summary>
		private Stream FlateDecode(PDFObject name, Stream stream)
		{
			this.stream.Seek(0,SeekOrigin.Begin);
			stream.Seek(0,SeekOrigin.Begin);
			switch(name.AsName())
			{
				case PdfKeys.FlateDecode:
					// Only FlateDecode is handled; any other filter name throws.
					return new InflateStream(stream){bIsReads = false};
			}
            throw new NotImplementedException("Unkonown filter");
		}

		/// <summary>
		/// Get stream data, apply all filter to data
		/// </summary>
		public Stream GetDecodedStream()
		{
			if(dict.ContainsKey(FilterKey))
			{
				// decompress data
				if(dict[FilterKey] is PDFName)
				{
					return FlateDecode(dict[FilterKey],stream);
				}
				else if(dict[FilterKey] is PDFArray)
				{
					// An array of filters is applied in order, each stage reading the output of
					// the one before.
					Stream iter = stream;  
					foreach(PDFObject value in (PDFArray)dict[FilterKey])
					{
						iter = FlateDecode(value,iter);
					}
					return iter;
				}
            }                     
			// With no filter entry the raw stream is returned as is, not a copy.
			return stream;
		}

		/// <summary>
		/// Analize objects 
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is PDFStream)||!((PDFStream)obj).Document.Equals(Document))
				return false;
		    // Stream bodies compare by reference, so two streams with equal bytes but separate
		    // buffers are not equal.
		    if(!dict.Equals(((PDFStream)obj).dict) || !stream.Equals(((PDFStream)obj).stream))
				return false;
			return true;
		}

		/// <summary>
		/// Save stream to file
		/// </summary>
		public override void Save(PdfContentWriter writer)
		{
			// The dictionary must be written and closed before the body, since the body follows
			// the dictionary in the output.
			writer.BeginDictionary();
			dict.SaveEntries(writer);
			writer.CurrentDictionary.Close();
			writer.WriteEmbeddedStream(stream, true, true);
		}

		/// <summary>
		/// Clone this object
		/// </summary>
		public override PDFObject Clone(PDFDocument document, ChainedDictionary<int, int> map)
		{
			// The clone gets its own buffer so later changes to one body do not reach the other.
			PDFStream result = new PDFStream(document);
			result.dict = (PDFDict) dict.Clone(document, map);
			result.length	= length;
			result.stream	= new MemoryStream();
			CommonUtilities.WriteTo(stream, result.stream);
			return result;
		}

		/// <summary>
		/// Append stream to end of this stream
		/// </summary>
		public void Append(Stream stream)
		{
		    // A stream built with the document-only constructor has no body, so one is created on
		    // first append.
		    if(this.stream == null)
			    this.stream = new MemoryStream();
		    // Bytes are copied at the end of this stream.
		    this.stream.Seek(0, SeekOrigin.End);
		    CommonUtilities.WriteTo(stream, this.stream);
		}


		/// <summary>
		/// Return type of object 
		/// </summary>
		public override  CosType Type()
		{
			return CosType.Stream;
		}
	}
}

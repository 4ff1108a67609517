/*
 * Exposes a read-only, seekable view over another stream as a font item of type Stream. The inner
 * stream is a slice of a source stream, bytes made from a string, or a stream used as is. Reads,
 * position and length pass through to it. Clone shares the same inner stream, so both copies move
 * one position.
 */
namespace Dalronia.Fonts
{
	using Dalronia.IO;
	using System;
	using System.Drawing.Drawing2D;
	using System.IO;

	internal class PsStream : Stream, ICloneableFontItem
	{
		
		private Stream inner;
		
		public PsStream(Stream src, int offset, int length)
		{
			inner = SubStream.Create(src, offset, length);
		}
		
		public PsStream(string src)
		{
			char[] chs = src.ToCharArray();
			int length;
			byte[] arr = new byte[length = chs.Length];
			// Each character keeps only its low 8 bits, so characters above 255 change.
			for (int i = 0; i < length; ++i) { arr[i] = (byte)chs[i]; }
			inner = new MemoryStream(arr);
		}
		
		public PsStream(Stream src)
		{
			inner = src;
		}
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Stream;
			}
		}
		
		public ICloneableFontItem Clone()
		{
			return new PsStream(inner);
		}
		
		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

		public override long Position
		{
			get
			{
				return inner.Position;
			}
			set
			{
				inner.Position = value;
			}
		}

		public override long Length
		{
			get
			{
				return inner.Length;
			}
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin: 
					inner.Position = offset;
					break;
				case SeekOrigin.Current: 
					inner.Position += offset;
					break;
				case SeekOrigin.End: 
					// End counts from the inner length: offset -4 on a 100-byte stream lands at
					// 96.
					inner.Position = Length + offset;
					break;
			}
			return inner.Position;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return inner.Read(buffer, offset, count);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException("WRITING is not supported on SubStreams");
		}

		public override void Flush()
		{
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException("SetLength() is not supported on SubStreams");
		}
		
		/// <summary>
		/// Reads the whole inner stream from the start, one char per byte, then restores the
		/// previous position.
		/// </summary>
		public override string ToString()
		{
			int length = (int)(inner.Length);
			byte[] arr = new byte[length];
			long pos = inner.Position;
			inner.Position = 0;
			inner.Read(arr, 0, length);
			inner.Position = pos;
			char[] chs = new char[length];
			for (int i = 0; i < length; ++i)
			{
				chs[i] = (char)arr[i];
			}
			return new string(chs);
		}
		
		public Stream Inner
		{
			get
			{
				return inner;
			}
		}
		
		public bool BooleanValue
		{
			get
			{
				// A stream has no boolean value, so this always throws.
				throw new Exception("Stream has no boolean value!");
			}
		}

	}
}

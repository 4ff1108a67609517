// Written from its caller (PDFStream.FlateDecode): reads the data of a zlib stream (RFC 1950), as
// PDF's FlateDecode filter stores it, inflated. The two-byte zlib header is skipped on the first
// read; the deflate data is inflated by DecompressStream; the Adler-32 trailer is not checked.
using System;
using System.IO;

namespace Toolkit.Support.Compression
{
	internal class InflateStream : Stream
	{
		private readonly Stream input;
		private DecompressStream inflater;

		/// <summary>Whether the zlib header has been read already; a new stream starts before it.</summary>
		public bool bIsReads;

		public InflateStream(Stream input)
		{
			this.input = input;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (inflater == null)
			{
				if (!bIsReads)
				{
					if (input.ReadByte() < 0 || input.ReadByte() < 0)
						return 0;
					bIsReads = true;
				}
				inflater = new DecompressStream(input);
			}
			return inflater.Read(buffer, offset, count);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		public override void Flush() { }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing && inflater != null)
				inflater.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace Toolkit.Support.Compression
{
	// The zlib reader as the zipped-image input (ZImageInput) names it: its hidden flag is whether
	// the zlib header has been read.
	internal sealed class WrapperStream : Toolkit.Support.Compression.InflateStream
	{
		public WrapperStream(System.IO.Stream input) : base(input)
		{
		}

		internal bool HeaderRead
		{
			get { return bIsReads; }
			set { bIsReads = value; }
		}
	}
}

/*
 * Gives encoders a write-only Stream. Write hands each chunk to the subclass's Encode, which fills
 * OutputBuffer and returns how many of its bytes are valid. Exactly that many bytes are then
 * copied to the wrapped stream.
 */
using System;
using System.IO;

namespace Dalronia.Compression.Ascii85
{
	internal abstract class BaseEncoderStream : Stream
	{
		const int DefaultBufferSize = 8192;

		protected byte[] OutputBuffer;
		protected Stream InnerStream;

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		/// <summary>
		/// Length and Position report -1 instead of throwing; only setting Position throws.
		/// </summary>
		public override long Length { get { return -1; } }
		public override long Position { get { return -1; } set { throw new Exception("Setting position is not supported on EncoderDataPredictor stream"); } }

		public override void Flush()
		{
			InnerStream.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new Exception("Read is not supported on BaseEncoderStream");
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new Exception("Seek is not supported on EncoderDataPredictor stream");
		}

		public override void SetLength(long value)
		{
			throw new Exception("SetLength is not supported on EncoderDataPredictor stream");
		}

		public abstract int Encode(byte[] buffer, int offset, int count);

		public override void Write(byte[] buffer, int offset, int count)
		{
			int encodedLength = Encode(buffer, offset, count);
			InnerStream.Write(OutputBuffer, 0, encodedLength);
		}

		public BaseEncoderStream(Stream stream)
		{
			InnerStream = stream;
		}

		/// <summary>
		/// Close is empty, so closing or disposing leaves the wrapped stream open and does not call
		/// Flush; callers must flush themselves to finish the output.
		/// </summary>
		public override void Close()
		{
		}
	}
}

/*
 * Copies data one byte at a time between two streams, decompressing through a DecompressStream on
 * read or compressing through a CompressStream on write.
 */
using System.IO;

namespace Toolkit.Support.Compression 
{
	internal sealed class Compressor
	{
		public static void Decompress(Stream inStream, Stream outStream)
		{
			if (Equals(inStream, null))
				throw new System.ArgumentNullException("inStream");
			if (Equals(outStream, null))
				throw new System.ArgumentNullException("outStream");
			// Disposes both outStream and the decompressor when the copy ends, so the caller can't
			// use outStream afterwards.
			using (var temp = outStream)
			using (var decompressStream = new DecompressStream(inStream))
			{
				int data = decompressStream.ReadByte();
				// ReadByte returns -1 at the end of the data, which ends the loop.
				while (data != -1)
				{
					outStream.WriteByte((byte)data);
					data = decompressStream.ReadByte();
				}
			}
		}

		public static void Compress(Stream inStream, Stream outStream, int level)
		{
			if (Equals(inStream, null))
				throw new System.ArgumentNullException("inStream");
			if (Equals(outStream, null))
				throw new System.ArgumentNullException("outStream");
			// Here inStream is disposed instead, along with the CompressStream, which is disposed
			// last after all bytes are written.
			using (var temp = inStream)
			using (CompressStream compressStream = new CompressStream(outStream, level))
			{
				int data = inStream.ReadByte();
				while (data != -1)
				{
					compressStream.WriteByte((byte)data);
					data = inStream.ReadByte();
				}
			}
		}

		/// <summary>
		/// The private constructor blocks instances, since only static methods are used.
		/// </summary>
		private Compressor()
		{
		}
	}
}

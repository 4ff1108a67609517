using System.IO;
using System.IO.Compression;

namespace Toolkit.Support.Compression
{
	/// <summary>
	/// Inflates the deflate data read from a stream; the source stream is left open.
	/// </summary>
	internal sealed class DecompressStream : DeflateStream
	{
		public DecompressStream(Stream inStream) : base(inStream, CompressionMode.Decompress, true)
		{
		}
	}

	/// <summary>
	/// Deflates what is written into a stream, at a level from 0 (store) to 9 (best); the target stream is left open.
	/// </summary>
	internal sealed class CompressStream : DeflateStream
	{
		public CompressStream(Stream outStream, int level)
			: base(outStream, level == 0 ? CompressionLevel.NoCompression : level < 6 ? CompressionLevel.Fastest : CompressionLevel.Optimal, true)
		{
		}
	}
}

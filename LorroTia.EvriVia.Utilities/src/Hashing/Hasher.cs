namespace LorroTia.EvriVia.Utilities.Hashing
{
	using System;
	using System.IO;
	using System.Security.Cryptography;

	public static class Hasher
	{
		#region Public Static Methods and Operators

		/// <summary>
		/// Builds a SHA-1 hashed string for a given stream.
		/// </summary>
		/// <param name="stream">The stream from where to build the hash.</param>
		/// <returns>
		/// Returns a string with a hexadecimal representation; bytes separated by dashes.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">Thrown when argument stream is null.</exception>
		/// <exception cref="System.Exception">Thrown when exception occured (i.e. FIPS compliant algorithm)</exception>
		public static string BuildSha1HashedString(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			// BitConverter gives upper-case hex pairs joined by dashes, e.g. "0A-1B-...", 59
			// characters for 20 bytes.
			return BitConverter.ToString(BuildSha1HashedBytes(stream));
		}

		/// <summary>
		/// Builds a SHA-1 hash for a given stream.
		/// </summary>
		/// <param name="stream">The stream from where to build the hash.</param>
		/// <returns>
		/// Returns the hash bytes.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">Thrown when argument stream is null.</exception>
		/// <exception cref="System.Exception">Thrown when exception occured (i.e. FIPS compliant algorithm)</exception>
		public static byte[] BuildSha1HashedBytes(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			// The provider is never disposed; the stream is read from its current position to the
			// end and is not rewound.
			var provider = new SHA1CryptoServiceProvider();
			return provider.ComputeHash(stream);
		}

		#endregion
	}
}

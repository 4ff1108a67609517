namespace LorroTia.EvriVia.Utilities
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Security.Cryptography;

	using LorroTia.EvriVia.Logging;
	using LorroTia.EvriVia.Utilities.Properties;

	using Microsoft.Win32;

	/// <summary>
	/// The file helper.
	/// </summary>
	public static class FileHelper
	{
		#region Fields

		private const string DEFAULT_MIME_TYPE = "application/octet-stream";
		private const string CONTENT_TYPE = "Content Type";
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(FileHelper));

		#endregion

		#region Public Methods

		/// <summary>
		/// The get string from file.
		/// </summary>
		/// <param name="fullpath">
		/// The file path name.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		public static string GetStringFromFile(string fullpath)
		{
			try
			{
				// A missing file yields null rather than an exception, so callers must check for
				// null; read failures are logged and rethrown.
				if (!File.Exists(fullpath))
				{
					Logger.InfoFormat("File does not exist: '{0}'", fullpath);
					return null;
				}

				Logger.InfoFormat("Trying to get string from file '{0}'", fullpath);

				// ReadAllText detects a byte order mark and otherwise reads as UTF-8.
				return File.ReadAllText(fullpath);
			}
			catch (Exception e)
			{
				if (Logger.IsErrorEnabled)
				{
					string message = string.Format(CultureInfo.InvariantCulture, "Cannot read file '{0}'", fullpath);
					Logger.Error(message, e);
				}

				throw;
			}
		}

		/// <summary>
		/// The save string in file.
		/// </summary>
		/// <param name="stringToSave">
		/// The string to save.
		/// </param>
		/// <param name="fullpath">
		/// The file path name.
		/// </param>
		public static void SaveStringInFile(string stringToSave, string fullpath)
		{
			try
			{
				// An empty string is rejected the same way as null, so an empty file can never be
				// written through this method.
				if (string.IsNullOrEmpty(stringToSave))
				{
					throw new ArgumentNullException("stringToSave");
				}

				if (string.IsNullOrEmpty(fullpath))
				{
					throw new ArgumentNullException("fullpath");
				}

				// Create directory if it's necessary
				var directory = Path.GetDirectoryName(fullpath);
				// A bare file name or a root path has no directory part and is refused here
				// instead of writing to the working folder.
				if (string.IsNullOrEmpty(directory))
				{
					throw new InvalidOperationException("Invalid fullpath argument");
				}

				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}

				// The whole content is logged at info level, so large or sensitive strings end up
				// in the log.
				Logger.InfoFormat("Trying to save string in file. file: '{0}'; string '{1}'", fullpath, stringToSave);
				// Overwrites any existing file; WriteAllText uses UTF-8 without a byte order mark.
				File.WriteAllText(fullpath, stringToSave);
			}
			catch (Exception e)
			{
				if (Logger.IsErrorEnabled)
				{
					string message = string.Format(CultureInfo.InvariantCulture, "Cannot save file '{0}'", fullpath);
					Logger.Error(message, e);
				}

				throw;
			}
		}

		/// <summary>
		/// Builds a SHA-1 hash of a file. 
		/// </summary>
		/// <param name="fileName">The existing file name</param>
		/// <returns>
		/// SHA-1 hash of a file. 
		/// </returns>
		/// <exception cref="ArgumentNullException">fileName is null.</exception>
		/// <exception cref="FileNotFoundException">File does not exist.</exception>
		/// <exception cref="IOException">Could not open file.</exception>
		public static string BuildSha1Hash(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("fileName");
			}

			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(Resources.ExceptionTextFileNotFoundToBuildHash, fileName);
			}

			using (StreamReader streamReader = new StreamReader(fileName))
			{
				// Hashes the raw bytes of the underlying stream; the reader's text decoding plays
				// no part.
				return Hashing.Hasher.BuildSha1HashedString(streamReader.BaseStream);
			}
		}
		
		public static string GetMimeType(string filename)
		{
			return GetMimeType(new FileInfo(filename));
		}

		public static string GetMimeType(FileInfo fileInfo)
		{
			// Falls back to the octet-stream type when the extension is unregistered or has no
			// Content Type value.
			string mimeType = DEFAULT_MIME_TYPE;

			// The extension includes the leading dot, e.g. ".PDF" becomes ".pdf", which is the
			// subkey name under HKEY_CLASSES_ROOT.
			var regKey = Registry.ClassesRoot.OpenSubKey(fileInfo.Extension.ToLower());

			if(regKey != null)
			{
				var contentType = regKey.GetValue(CONTENT_TYPE);
				if (contentType != null)
				{
					mimeType = contentType.ToString();
				}
			}
			return mimeType;
		}
		#endregion
	}
}

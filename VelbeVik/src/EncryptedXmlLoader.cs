/*
 * Loads an XML document from an AES-encrypted file. The AES key and IV come from a second file of
 * hex text, which is RSA-encrypted and opened with a private key blob stored as a resource. The
 * RSA step runs first and yields the key material. The AES decryptor then streams the target file
 * straight into the XML reader. Any failure is logged and rethrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik.Properties;

internal static class EncryptedXmlLoader
{
	private static readonly ILogger Log;

	static EncryptedXmlLoader()
	{
		Log = LogManager.GetLogger(typeof(EncryptedXmlLoader));
	}

	public static XDocument LoadEncryptedDocument(string fileName)
	{
		byte[] array;
		byte[] encryptedKeyData;
		XDocument document;
		Log.DebugFormat("Loading file '{0}'", new object[] { fileName });
		try
		{
			if (!File.Exists(fileName))
			{
				Log.ErrorFormat("XRC file '{0}' could not be found.", new object[] { fileName });
				// This throw is also caught by the handler below, so a missing file is logged
				// twice.
				throw new FileNotFoundException(fileName);
			}
			using (RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(1024))
			{
				byte[] array3 = HexToData(Resources.Prik);
				// The bytes are reversed before import, so the resource holds the CSP blob's bytes
				// in reverse order.
				Array.Reverse(array3);
				rSACryptoServiceProvider.ImportCspBlob(array3);
				byte[] array4 = HexToData(File.ReadAllText(TaxDataFiles.Instance.CommonFile));
				byte[] array5 = rSACryptoServiceProvider.Decrypt(array4, fOAEP: true);
				// Decrypted layout is a length byte L, then L key bytes, then a length byte M,
				// then M IV bytes; with L = 32 the IV length sits at index 33 and the IV starts at
				// index 34.
				byte b = array5[0];
				array = new byte[b];
				Array.Copy(array5, 1, array, 0, b);
				byte b2 = array5[1 + b];
				encryptedKeyData = new byte[b2];
				Array.Copy(array5, 2 + b, encryptedKeyData, 0, b2);
			}
			using (Aes aes = Aes.Create())
			{
				if (aes == null)
				{
					Log.Error("Cannot create AES algorithm");
					throw new Exception("Cannot create AES algorithm");
				}
				aes.KeySize = 256;
				aes.BlockSize = 128;
				// The IV must be 16 bytes to match the 128-bit block, and the key must be a valid
				// AES length, or these assignments throw.
				aes.Key = array;
				aes.IV = encryptedKeyData;
				using (ICryptoTransform cryptoTransform = aes.CreateDecryptor())
				using (FileStream stream = File.OpenRead(fileName))
				using (CryptoStream stream2 = new CryptoStream(stream, cryptoTransform, CryptoStreamMode.Read))
				{
					XmlReaderSettings settings = new XmlReaderSettings
					{
						IgnoreWhitespace = true
					};
					using (XmlReader reader = XmlReader.Create(stream2, settings))
					{
						document = XDocument.Load(reader);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Could not load encrypted file", ex);
			// A bare throw keeps the original stack trace.
			throw;
		}
		return document;
	}

	/// <summary>
	/// Reads two hex digits per byte, so "0aFF" gives {0x0A, 0xFF}; an empty string gives an empty
	/// array, and an odd length or a non-hex digit throws.
	/// </summary>
	private static byte[] HexToData(string value)
	{
		byte[] array = new byte[value.Length / 2];
		int num = 0;
		int num2 = 0;
		while (num < value.Length)
		{
			array[num2] = byte.Parse(value.Substring(num, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
			num += 2;
			num2++;
		}
		return array;
	}
}

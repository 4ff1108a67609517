namespace LorroTia.EvriVia.Utilities.Cryptography
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// AES decryption of Base64 text stored in settings and configuration files.
	/// </summary>
	public static class SymmetricEncryptionHelper
	{
		/// <summary>
		/// Decrypts Base64 cipher text with the UTF-8 bytes of key and iv. A wrong key or iv throws
		/// CryptographicException. An empty setting holds no cipher text and reads as empty, whatever
		/// key and iv are.
		/// </summary>
		public static string Decrypt(string cipherText, string key, string iv)
		{
			if (string.IsNullOrEmpty(cipherText))
				return string.Empty;

			using (var aes = Aes.Create())
			using (var decryptor = aes.CreateDecryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv)))
			using (var stream = new CryptoStream(new MemoryStream(Convert.FromBase64String(cipherText)), decryptor, CryptoStreamMode.Read))
			using (var reader = new StreamReader(stream, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}
}

using System;
using System.Security.Cryptography;
using System.Text;
using LorroTia.EvriVia.Utilities.Cryptography;
using Xunit;

namespace LorroTia.EvriVia.Utilities.Tests
{
    public class SymmetricEncryptionHelperTests
    {
        /// <summary>
        /// 32 characters give 32 UTF-8 bytes, an AES-256 key. The IV has 16 bytes, the AES block
        /// size.
        /// </summary>
        private const string AES_KEY = "0123456789abcdef0123456789abcdef";
        private const string AES_IV = "fedcba9876543210";

        // Encrypts as the stored settings values were: AES with the UTF-8 key and IV, Base64 text.
        private static string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Encoding.UTF8.GetBytes(AES_KEY), Encoding.UTF8.GetBytes(AES_IV)))
            {
                var plain = Encoding.UTF8.GetBytes(plainText);
                // Aes.Create defaults to CBC with PKCS7 padding. "api-user" is 8 bytes, padded to
                // one 16-byte block, which gives 24 Base64 characters.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        [Fact]
        public void DecryptReturnsTheEncryptedText()
        {
            Assert.Equal("api-user", SymmetricEncryptionHelper.Decrypt(Encrypt("api-user"), AES_KEY, AES_IV));
        }

        [Fact]
        public void DecryptWithAWrongKeyThrows()
        {
            // The wrong key has the same length, so it is accepted and the failure comes from
            // decrypting. ThrowsAny also accepts derived exception types.
            Assert.ThrowsAny<CryptographicException>(
                () => SymmetricEncryptionHelper.Decrypt(Encrypt("api-user"), "ffffffffffffffffffffffffffffffff", AES_IV));
        }

        [Fact]
        public void AnEmptySettingReadsAsEmptyEvenWithAKeyOfNoValidLength()
        {
            // Empty input comes back empty before any transform is built from the key, so the
            // key's length never matters here.
            Assert.Equal("", SymmetricEncryptionHelper.Decrypt("", "<AES_KEY_PLACEHOLDER>", "<AES_IV_PLACEHOLDER>"));
        }
    }
}

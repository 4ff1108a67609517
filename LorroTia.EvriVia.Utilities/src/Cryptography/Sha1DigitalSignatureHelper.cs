namespace LorroTia.EvriVia.Utilities.Cryptography
{
    using System.Security.Cryptography;

    /// <summary>
    /// Signs and verifies SHA-1 hashes with an RSA key given in its XML form (private key to sign,
    /// public key to verify), as the Excel template licences use it.
    /// </summary>
    public static class Sha1DigitalSignatureHelper
    {
        public static byte[] CreateSha1Signature(byte[] hash, string privateKey)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                return rsa.SignHash(hash, CryptoConfig.MapNameToOID("SHA1"));
            }
        }

        public static bool VerifySha1Signature(byte[] signature, string publicKey, byte[] hash)
        {
            if (signature == null || hash == null)
            {
                return false;
            }

            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);
                return rsa.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature);
            }
        }
    }
}

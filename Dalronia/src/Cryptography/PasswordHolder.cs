/*
 * Keeps a password only in encrypted form: the constructor splits each character into two bytes
 * and encrypts them with a DES instance holding a freshly generated key and IV, and ToString
 * decrypts with that same instance and rebuilds the characters.
 */
using System.Text;
using System.Security.Cryptography;

namespace Dalronia.Cryptography
{
    internal class PasswordHolder
    {
        private readonly byte[] value;
        private readonly DES des = DES.Create();

        public PasswordHolder(string password)
        {
            if (!string.IsNullOrEmpty(password))
            {
                byte[] data = new byte[password.Length * 2];
                for (int i = 0; i < password.Length; i++)
                {
                    int c = password[i];
                    // High byte first, so 'A' (0x0041) is stored as 0x00 then 0x41; ToString
                    // reverses this as high * 256 + low.
                    data[i * 2] = (byte)(c >> 8 & 255);
                    data[i * 2 + 1] = (byte)(c & 255);
                }
                des.GenerateIV();
                des.GenerateKey();
                value = des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }

        public override string ToString()
        {
            if (value != null && value.Length != 0)
            {
                byte[] data = des.CreateDecryptor().TransformFinalBlock(value, 0, value.Length);
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < data.Length / 2; i++)
                {
                    builder.Append((char)(data[i * 2] * 256 + data[i * 2 + 1]));
                }
                return builder.ToString();
            }
            // A null or empty password leaves value null, so it reads back as an empty string.
            return string.Empty;
        }
    }
}

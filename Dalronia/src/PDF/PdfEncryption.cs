/*
 * Derives password-based values and per-object keys for RC4-based PDF encryption, and applies RC4
 * to strings, byte arrays and streams. The constructor builds the owner value from both padded
 * passwords, then hashes the document key from the padded user password, the owner value, the
 * permission flags and the document id. It then derives the user value from that key. Each object
 * is encrypted with its own key, an MD5 hash of the document key plus the low bytes of its object
 * and generation numbers. Rc4Transform is the cipher itself, exposed as an ICryptoTransform.
 */
namespace Dalronia.PDF
{
    internal class PdfEncryption
    {
        private readonly string userPassword;
        private readonly string ownerPassword;
        private readonly uint permissions;
        /// <summary>
        /// The 16-byte document key; it is null until ComputeEncryptionKey runs, and both
        /// ComputeUserValue and GetObjectKey read it.
        /// </summary>
        private byte[] encryptionKey;
        private readonly byte[] documentId;
        private byte[] ownerValue;
        private byte[] userValue;

        public uint Flags
        {
            get
            {
                return permissions;
            }
        }

        public byte[] OwnerValue
        {
            get
            {
                return ownerValue;
            }
        }

        public byte[] UserValue
        {
            get
            {
                return userValue;
            }
        }

        /// <summary>
        /// One MD5 instance is shared by all hashing in this object.
        /// </summary>
        private readonly System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

        /// <summary>
        /// A fixed 32-byte table that fills out short passwords and seeds the user value.
        /// </summary>
        private readonly byte[] padding = new byte[]
        {
            (byte)40, 191, (byte)78, (byte)94,
            (byte)78, (byte)117, (byte)138, (byte)65,
            (byte)100, (byte)0, (byte)78, (byte)86,
            (byte)255, (byte)250, (byte)1, (byte)8,
            (byte)46, (byte)46, (byte)0, (byte)182,
            (byte)208, (byte)104, (byte)62, (byte)128,
            (byte)47, (byte)12, (byte)169, (byte)254,
            (byte)100, (byte)83, (byte)105, (byte)122
        };

        /// <summary>
        /// The three calls cannot be reordered: ComputeEncryptionKey concatenates ownerValue and
        /// would throw on null, and ComputeUserValue reads encryptionKey.
        /// </summary>
        public PdfEncryption(string user, string owner, uint flags, byte[] id)
        {
            userPassword = user;
            ownerPassword = owner;
            permissions = flags;
            documentId = id;
            ComputeOwnerValue();
            ComputeEncryptionKey();
            ComputeUserValue();
        }

        /// <summary>
        /// Always returns 32 bytes. A password of length n up to 32 is followed by the first 32 - n
        /// table bytes; for example, 5 characters take table bytes 0 to 26. A longer password is
        /// cut to its first 32 characters, each cast to a byte. A null password throws on Length.
        /// </summary>
        private byte[] PadPassword(string password)
        {
            byte[] result = new byte[32];
            if (password.Length <= 32)
            {
                CommonUtilities.StringToBytes(password).CopyTo(result, 0);
                for (int index = 0; index < 32 - password.Length; index++)
                {
                    result[password.Length + index] = padding[index];
                }
            }
            else
            {
                for (int index = 0; index < 32; index++)
                {
                    result[index] = (byte)password[index];
                }
            }
            return result;
        }

        /// <summary>
        /// Appends the three low bytes of the object number and the two low bytes of the generation
        /// to the document key, hashes the result with MD5, and keeps the first min(key length + 5,
        /// 16) bytes. With the 16-byte key used here, that is all 16. Byte order follows
        /// BitConverter, which is low byte first on little-endian machines.
        /// </summary>
        private byte[] GetObjectKey(int objectNumber, int generation)
        {
            byte[] numberBytes = System.BitConverter.GetBytes(objectNumber);
            byte[] data = ConcatBytes(encryptionKey, new byte[] { numberBytes[0], numberBytes[1], numberBytes[2] });
            byte[] generationBytes = System.BitConverter.GetBytes(generation);
            data = ConcatBytes(data, new byte[] { generationBytes[0], generationBytes[1] });
            data = md5.ComputeHash(data);
            byte[] key = new byte[System.Math.Min(encryptionKey.Length + 5, 16)];
            for (int index = 0; index < key.Length; index++)
            {
                key[index] = data[index];
            }
            return key;
        }

        /// <summary>
        /// Hashes the padded owner password and rehashes it 50 more times, then encrypts the padded
        /// user password with 20 RC4 passes. Each pass is keyed with that hash XORed with the pass
        /// number; for example, pass 3 XORs every hash byte with 3. The null check makes the work
        /// happen once.
        /// </summary>
        private void ComputeOwnerValue()
        {
            if (ownerValue == null)
            {
                byte[] hash = md5.ComputeHash(PadPassword(ownerPassword));
                int round;
                for (round = 0; round < 50; round++)
                {
                    hash = md5.ComputeHash(hash);
                }
                byte[] value = PadPassword(userPassword);
                for (byte pass = 0; pass < 20; pass++)
                {
                    byte[] key = new byte[16];
                    int index;
                    for (index = 0; index < 16; index++)
                    {
                        key[index] = (byte)((int)hash[index] ^ (int)pass);
                    }
                    Rc4Transform rc4 = new Rc4Transform(key);
                    // Encrypts value in place, so each pass works on the previous pass's output.
                    rc4.TransformBlock(value, 0, value.Length, value, 0);
                }
                ownerValue = value;
            }
        }

        /// <summary>
        /// Hashes the table followed by the document id with MD5, then applies 20 RC4 passes in
        /// place, each keyed with encryptionKey XOR the pass number. The 16-byte result is extended
        /// with 16 zero bytes to reach 32.
        /// </summary>
        private void ComputeUserValue()
        {
            if (userValue == null)
            {
                byte[] value = (byte[])padding.Clone();
                value = ConcatBytes(value, documentId);
                value = md5.ComputeHash(value);
                byte[] key = new byte[16];
                for (byte pass = 0; pass < 20; pass = (byte)((int)pass + 1))
                {
                    int index;
                    for (index = 0; index < 16; index++)
                    {
                        key[index] = (byte)((int)encryptionKey[index] ^ (int)pass);
                    }
                    Rc4Transform rc4 = new Rc4Transform(key);
                    rc4.TransformBlock(value, 0, value.Length, value, 0);
                }
                userValue = ConcatBytes(value, new byte[16]);
            }
        }

        /// <summary>
        /// Runs MD5 over the padded user password, the owner value, the four bytes of permissions
        /// in BitConverter order and the document id, followed by 50 more MD5 rounds; the 16 bytes
        /// kept are the whole final hash.
        /// </summary>
        private void ComputeEncryptionKey()
        {
            if (encryptionKey == null)
            {
                byte[] hash = PadPassword(userPassword);
                hash = ConcatBytes(hash, ownerValue);
                hash = ConcatBytes(hash, System.BitConverter.GetBytes(permissions));
                hash = ConcatBytes(hash, documentId);
                hash = md5.ComputeHash(hash);
                for (int round = 0; round < 50; round++)
                {
                    hash = md5.ComputeHash(hash);
                }
                encryptionKey = new byte[16];
                for (int index = 0; index < 16; index++)
                {
                    encryptionKey[index] = hash[index];
                }
            }
        }

        /// <summary>
        /// Builds the key for the given object and generation and wraps src in a TransformStream
        /// with it.
        /// </summary>
        public System.IO.Stream EncryptStream(System.IO.Stream src, int objectNumber, int generation)
        {
            return new Dalronia.IO.TransformStream(src, GetObjectKey(objectNumber, generation));
        }

        /// <summary>
        /// Converts the string to bytes and encrypts them with a fresh cipher keyed for the object,
        /// so separate calls never share keystream position.
        /// </summary>
        public byte[] Encrypt(string src, int objectNumber, int generation)
        {
            byte[] data = CommonUtilities.StringToBytes(src);
            Rc4Transform rc4 = new Rc4Transform(GetObjectKey(objectNumber, generation));
            return rc4.TransformFinalBlock(data, 0, data.Length);
        }

        public byte[] Encrypt(byte[] src, int objectNumber, int generation)
        {
            Rc4Transform rc4 = new Rc4Transform(GetObjectKey(objectNumber, generation));
            return rc4.TransformFinalBlock(src, 0, src.Length);
        }

        /// <summary>
        /// Returns a new array holding first followed by second; for example, lengths 32 and 16
        /// give 48 bytes. A null argument throws on Length.
        /// </summary>
        public static byte[] ConcatBytes(byte[] first, byte[] second)
        {
            byte[] result = new byte[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }
    }

    /// <summary>
    /// The RC4 stream cipher: the constructor runs key scheduling, and each TransformBlock call
    /// continues the keystream from where the last one stopped, so one instance covers one
    /// continuous message.
    /// </summary>
    internal class Rc4Transform : System.Security.Cryptography.ICryptoTransform, System.IDisposable
    {
        private byte[] state;
        private int x;
        private int y;

        /// <summary>
        /// Drops the state, after which any transform throws.
        /// </summary>
        public void Dispose()
        {
            state = null;
        }

        /// <summary>
        /// Fills the 256-byte state with 0..255 and permutes it under the key, cycling through the
        /// key bytes; a 16-byte key is used 16 times over. An empty key throws on its first access.
        /// </summary>
        public Rc4Transform(byte[] key)
        {
            state = new byte[256];
            int index = 0;
            for (; index < 256; index++)
            {
                state[index] = (byte)index;
            }
            x = 0;
            y = 0;
            int keyIndex = 0;
            int swapIndex = 0;
            index = 0;
            for (; index < 256; index++)
            {
                // The byte casts already wrap the sum into 0..255, so the trailing % 256 changes
                // nothing.
                swapIndex = (int)((byte)((int)((byte)((int)key[keyIndex] + (int)state[index]) + swapIndex) % 256));
                byte temp = state[index];
                state[index] = state[swapIndex];
                state[swapIndex] = temp;
                keyIndex = (keyIndex + 1) % key.Length % 256;
            }
        }

        /// <summary>
        /// The block sizes are nominal; TransformBlock accepts any count.
        /// </summary>
        public int InputBlockSize
        {
            get
            {
                return 1024;
            }
        }

        public int OutputBlockSize
        {
            get
            {
                return 1024;
            }
        }

        public bool CanReuseTransform
        {
            get
            {
                return false;
            }
        }

        public bool CanTransformMultipleBlocks
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// For each byte, advances x and y, swaps the two state entries and XORs the input with the
        /// state entry at their sum. Input and output may be the same buffer at the same offset,
        /// because each input byte is read before its output slot is written.
        /// </summary>
        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            for (int index = 0; index < inputCount; index++)
            {
                x = (x + 1) % 256;
                int first = (int)state[x];
                y = (y + first) % 256;
                int second = (int)state[y];
                state[y] = (byte)first;
                first = (first + second) % 256;
                state[x] = (byte)second;
                outputBuffer[index + outputOffset] = (byte)((int)inputBuffer[index + inputOffset] ^ (int)state[first]);
            }
            return inputCount;
        }

        /// <summary>
        /// Returns a new array of exactly inputCount bytes; the keystream keeps advancing, so this
        /// does not reset the cipher.
        /// </summary>
        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            byte[] result = new byte[inputCount];
            TransformBlock(inputBuffer, inputOffset, inputCount, result, 0);
            return result;
        }
    }
}

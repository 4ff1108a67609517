/*
 * Implements the RC4 stream cipher as an ICryptoTransform: the constructor runs the key schedule
 * into a 256-byte permutation, and each transformed byte is XORed with the next keystream byte.
 * The same operation encrypts and decrypts, and the permutation and both indices carry over
 * between calls, so bytes must pass through in stream order, each exactly once.
 */
namespace Dalronia.IO
{
    using System;
    using System.Security.Cryptography;

    internal class Rc4Transform : ICryptoTransform, IDisposable
    {
        private byte[] state;

        private int indexI;

        private int indexJ;

        public void Dispose()
        {
            state = null;
        }

        public Rc4Transform(byte[] key)
        {
            state = new byte[256];
            int keyIndex, swapIndex;

            for (int i = 0; i < 256; i++)
            {
                state[i] = (byte)i;
            }

            indexI = 0;
            indexJ = 0;

            keyIndex = 0;
            swapIndex = 0;

            // Key schedule: each step swaps state[i] with an index mixed from the current key
            // byte, state[i] and the previous swap index.
            for (int i = 0; i < 256; i++)
            {
                swapIndex = (key[keyIndex] + state[i] + swapIndex) % 256;

                byte temp = state[i];

                state[i] = state[swapIndex];
                state[swapIndex] = temp;

                // keyIndex wraps at the key length, so a short key is repeated across all 256
                // steps.
                keyIndex = (keyIndex + 1) % key.Length % 256;
            }
        }

        /// <summary>
        /// Only informational; TransformBlock accepts any count.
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

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            for (int k = 0; k < inputCount; k++)
            {
                // Keystream step: advance i, add state[i] into j, swap the two entries, then use
                // state[(old state[i] + old state[j]) % 256] as the byte to XOR.
                indexI = (indexI + 1) % 256;

                int x = state[indexI];

                indexJ = (indexJ + x) % 256;

                int y = state[indexJ];

                state[indexJ] = (byte)x;

                x = (x + y) % 256;
                state[indexI] = (byte)y;
                outputBuffer[k + outputOffset] = (byte)(inputBuffer[k + inputOffset] ^ state[x]);
            }

            // Each input byte yields one output byte, and matching input and output buffers and
            // offsets transform in place.
            return inputCount;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            byte[] result = new byte[inputCount];

            TransformBlock(inputBuffer, inputOffset, inputCount, result, 0);

            return result;
        }
    }
}

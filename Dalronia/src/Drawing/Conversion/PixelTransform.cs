/*
 * Base class for the effects. The IPixelConverter Convert overload forwards to an abstract
 * overload that also takes an array of scratch pixel arrays, and EnsureBuffers supplies those
 * arrays on demand.
 */
namespace Dalronia.Drawing.Conversion
{
    internal abstract class PixelTransform : IPixelConverter
    {
        public readonly int ComponentCount;

        protected PixelTransform(int componentCount)
        {
            this.ComponentCount = componentCount;
        }

        public abstract void Convert(PixelData[] src, int srcIndex, PixelFormatConverter srcFormat, PixelData[] dest, int destIndex, PixelFormatConverter destFormat, int count, PixelData[][] buffers);

        public void Convert(PixelData[] src, int srcIndex, PixelFormatConverter srcFormat, PixelData[] dest, int destIndex, PixelFormatConverter destFormat, int count)
        {
            // Starts from null on every call, and the reference is passed on by value, so each
            // call through this overload has the override allocate its scratch arrays anew.
            PixelData[][] buffers = null;
            Convert(src, srcIndex, srcFormat, dest, destIndex, destFormat, count, buffers);
        }

        protected static void EnsureBuffers(int bufferCount, int length, ref PixelData[][] buffers)
        {
            // Reuse checks only the first array's length, since all arrays are created equal. New
            // arrays are filled with fresh PixelData objects, e.g. two buffers of length 4096
            // create 8192 objects.
            if (buffers != null && buffers.Length >= bufferCount && buffers[0].Length >= length)
            {
                return;
            }
            buffers = new PixelData[bufferCount][];
            for (int i = 0; i < bufferCount; i++)
            {
                buffers[i] = new PixelData[length];
            }
            for (int i = 0; i < bufferCount; i++)
            {
                for (int j = 0; j < length; j++)
                {
                    buffers[i][j] = new PixelData();
                }
            }
        }
    }
}

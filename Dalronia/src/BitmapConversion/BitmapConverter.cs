/*
 * Copies or converts one System.Drawing Bitmap into another in horizontal bands of rows, so only
 * one band of pixel data is held in managed memory at a time. For each band, the source rows are
 * locked and their raw 32-bit words copied into srcBuffer. The source PixelFormatConverter decodes
 * them into srcPixels, and an optional IPixelConverter fills destPixels. The destination format
 * encodes those into destBuffer, which is copied into the locked destination rows. Prepare runs at
 * the start of every public call to resolve both formats, pick the band height and grow the four
 * reusable buffers; these are instance fields shared by all calls on one instance. Copy skips
 * decoding when both bitmaps share a pixel format and otherwise hands off to Convert.
 */
namespace BitmapConversion
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Dalronia.Drawing.Conversion;
    using Dalronia.Drawing.Conversion.Pipelines;

    internal class BitmapConverter
    {
        /// <summary>
        /// Caps on pixels per band for each side. Prepare divides them by the bitmap width, so a
        /// 1000-pixel-wide image gets at most 4 rows from this limit.
        /// </summary>
        private const int MaxSourceBlockPixels = 4096;
        private const int MaxDestBlockPixels = 4096;

        /// <summary>
        /// Marshal's non-public static copy helpers are looked up by name once, when the type
        /// initialises, and invoked through the two wrappers below.
        /// </summary>
        private static readonly MethodInfo copyToManagedMethod = typeof(Marshal).GetMethod("CopyToManaged", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly MethodInfo copyToNativeMethod = typeof(Marshal).GetMethod("CopyToNative", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Band-sized scratch state: raw words and decoded pixels for each side, plus the current
        /// formats and band height, all set or grown by Prepare at the start of every call.
        /// </summary>
        private uint[] srcBuffer;
        private PixelData[] srcPixels;
        private PixelFormatConverter srcFormat;
        private uint[] destBuffer;
        private PixelData[] destPixels;
        private PixelFormatConverter destFormat;
        private int blockRows;

        public BitmapConverter()
        {
        }

        /// <summary>
        /// Arguments go to the private Marshal method in the order it takes them; MethodInfo.Invoke
        /// wraps any exception it throws in a TargetInvocationException.
        /// </summary>
        private static void CopyToManaged(IntPtr source, object destination, int startIndex, int length)
        {
            copyToManagedMethod.Invoke(null, new object[] { source, destination, startIndex, length });
        }

        private static void CopyToNative(object source, int startIndex, IntPtr destination, int length)
        {
            copyToNativeMethod.Invoke(null, new object[] { source, startIndex, destination, length });
        }

        public void Convert(Bitmap src, Bitmap dest, IPixelConverter converter)
        {
            Prepare(src, dest);
            // A 1x1 lock is taken on each bitmap only to read its stride, which is then reused as
            // the row pitch for every band.
            Rectangle probe = new Rectangle(0, 0, 1, 1);
            BitmapData srcData = src.LockBits(probe, ImageLockMode.ReadOnly, src.PixelFormat);
            int srcStride = srcData.Stride;
            src.UnlockBits(srcData);
            BitmapData destData = dest.LockBits(probe, ImageLockMode.ReadOnly, dest.PixelFormat);
            int destStride = destData.Stride;
            dest.UnlockBits(destData);
            int height = src.Height;
            int width = src.Width;
            int rows = blockRows;
            // The loop runs blockCount + 1 times so a partial last band is handled: height 100
            // with blockRows 16 gives six 16-row bands and a final 4-row band, while with height
            // 96 the seventh pass starts at row 96 and returns.
            int blockCount = height / blockRows;
            int srcWords = srcStride / 4;
            int destWords = destStride / 4;
            int srcCount = 0;
            int destCount = 0;
            int pixelCount = 0;
            for (int block = 0; block < blockCount + 1; block++)
            {
                // Band sizes can only differ on the first pass and the extra last pass, so the
                // counts are computed there and reused for the full bands in between.
                if (block == blockCount || block == 0)
                {
                    // Also ends the call straight away for a zero-height bitmap.
                    if (block * blockRows == height)
                    {
                        return;
                    }
                    rows = Math.Min(blockRows, height - block * blockRows);
                    pixelCount = width * rows;
                    srcCount = srcWords * rows;
                    destCount = destWords * rows;
                }
                Rectangle area = new Rectangle(0, block * blockRows, width, rows);
                srcData = src.LockBits(area, ImageLockMode.ReadOnly, src.PixelFormat);
                IntPtr scan = srcData.Scan0;
                CopyToManaged(scan, srcBuffer, 0, srcCount);
                src.UnlockBits(srcData);
                srcFormat.ReadBlocks(srcBuffer, 0, srcPixels, 0, width, rows, srcStride);
                if (converter != null)
                {
                    converter.Convert(srcPixels, 0, srcFormat, destPixels, 0, destFormat, pixelCount);
                }
                destFormat.WriteBlocks(destBuffer, 0, destPixels, 0, width, rows, destStride);
                destData = dest.LockBits(area, ImageLockMode.WriteOnly, dest.PixelFormat, srcData);
                scan = destData.Scan0;
                CopyToNative(destBuffer, 0, scan, destCount);
                dest.UnlockBits(destData);
            }
        }

        public void Copy(Bitmap src, Bitmap dest)
        {
            Prepare(src, dest);
            // Identical formats need no decoding: each band's raw words go from the source lock
            // straight into the destination lock.
            if (src.PixelFormat == dest.PixelFormat)
            {
                for (int blockCount = src.Height / blockRows, block = 0; block < blockCount + 1; block++)
                {
                    int rows = Math.Min(blockRows, src.Height - block * blockRows);
                    // Stops once a band would start at or past the last row, which covers heights
                    // that are an exact multiple of blockRows.
                    if (rows <= 0)
                    {
                        return;
                    }
                    Rectangle area = new Rectangle(0, block * blockRows, src.Width, rows);
                    BitmapData srcData = src.LockBits(area, ImageLockMode.ReadOnly, src.PixelFormat);
                    IntPtr scan = srcData.Scan0;
                    // Elements are counted as 32-bit words from the stride, so each row's padding is included.
                    int count = srcData.Stride / 4 * rows;
                    if (block == blockCount)
                    {
                        count = Math.Min(count, srcData.Stride / 4 * (src.Height - block * blockRows));
                    }
                    CopyToManaged(scan, srcBuffer, 0, count);
                    src.UnlockBits(srcData);
                    BitmapData destData = dest.LockBits(area, ImageLockMode.WriteOnly, dest.PixelFormat, srcData);
                    scan = destData.Scan0;
                    CopyToNative(srcBuffer, 0, scan, count);
                    dest.UnlockBits(destData);
                }
                return;
            }
            // Different formats take the full decode and encode path, with a DirectPixelConverter
            // between the two sides.
            Convert(src, dest, new DirectPixelConverter());
        }

        private void Prepare(Bitmap src, Bitmap dest)
        {
            srcFormat = (PixelFormatConverter)src.PixelFormat;
            destFormat = (PixelFormatConverter)dest.PixelFormat;
            // Band height is the smallest of four limits (16384 bytes of packed row data and the
            // pixel cap, on each side), but at least one row. Example: a 24bpp source and a 32bpp
            // destination, both 1000 wide, give 16384/3000 = 5, 4096/1000 = 4, 16384/4000 = 4 and
            // 4, so blockRows is 4. Widths above 4096 drive the pixel terms to 0 and the floor of
            // one row applies; a zero width makes the pixel-cap division throw
            // DivideByZeroException.
            blockRows = Math.Max(1, Math.Min(
                Math.Min(16384 / (int)Math.Ceiling(srcFormat.BitsPerPixel * src.Width / 8d), MaxSourceBlockPixels / src.Width),
                Math.Min(16384 / (int)Math.Ceiling(destFormat.BitsPerPixel * dest.Width / 8d), MaxDestBlockPixels / dest.Width)));
            int srcRowBytes = (int)Math.Ceiling(srcFormat.BitsPerPixel * src.Width / 8d);
            // Buffers are kept between calls and replaced only when a band would not fit. A
            // replacement holds twice the required words (row bytes × rows / 4), e.g. 6000 words
            // for 3000-byte rows in 4-row bands.
            if (srcBuffer == null || srcRowBytes * blockRows / 4 > srcBuffer.Length)
            {
                srcBuffer = new uint[srcRowBytes * blockRows / 2];
            }
            // Pixel arrays follow the same grow-only rule at twice the needed size, and every slot
            // of a new array is given a PixelData before the format readers and writers use it.
            if (srcPixels == null || src.Width * blockRows > srcPixels.Length)
            {
                int length = src.Width * blockRows * 2;
                srcPixels = new PixelData[length];
                for (int i = 0; i < length; i++)
                {
                    srcPixels[i] = new PixelData();
                }
            }
            int destRowBytes = (int)Math.Ceiling(destFormat.BitsPerPixel * dest.Width / 8d);
            if (destBuffer == null || destRowBytes * blockRows / 4 > destBuffer.Length)
            {
                destBuffer = new uint[destRowBytes * blockRows / 2];
            }
            if (destPixels == null || dest.Width * blockRows > destPixels.Length)
            {
                int length = dest.Width * blockRows * 2;
                destPixels = new PixelData[length];
                for (int i = 0; i < length; i++)
                {
                    destPixels[i] = new PixelData();
                }
            }
        }
    }
}

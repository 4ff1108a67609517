/*
 * Owns one off-screen memory device context and a bitmap that are compatible with a source DC, so
 * regions can draw into them. ResetDC must be called first. It records the raster operation, arms
 * a single UpdateDC copy, and recreates the DC and bitmap only when the requested size is larger
 * than the current one. UpdateDC then copies the whole buffer area from a source DC once for each
 * ResetDC. Dispose deletes both GDI objects.
 */
using System;

namespace ObroVik.Extensions
{
    internal class OBDELIXIntGraphics
    {
        int width = 0;
        int height = 0;
        IntPtr dc = IntPtr.Zero;
        IntPtr bitmap = IntPtr.Zero;
        int rop = 0;
        bool enableUpdate = false;

        internal OBDELIXIntGraphics()
        {
        }

        void ReleaseGraphics()
        {
            if (dc != IntPtr.Zero)
            {
                WindowsAPI.SelectObject(dc, IntPtr.Zero);
                if (bitmap != IntPtr.Zero) WindowsAPI.DeleteObject(bitmap);
                bitmap = IntPtr.Zero;
                WindowsAPI.DeleteDC(dc);
                dc = IntPtr.Zero;
            }
        }

        internal void Dispose()
        {
            ReleaseGraphics();
        }

        internal IntPtr ResetDC(IntPtr Handle, IntPtr SourceDC, int AWidth, int AHeight, int ARop)
        {
            rop = ARop;
            enableUpdate = true;

            bool needReset = true;
            // An existing buffer is reused whenever it is at least as large as the request. For
            // example, an 800x600 buffer given a 640x480 request is kept, and width and height
            // stay 800x600, so UpdateDC copies the larger area.
            if (dc != IntPtr.Zero) needReset = width < AWidth || height < AHeight;

            if (needReset)
            {
                width = AWidth;
                height = AHeight;
                ReleaseGraphics();
                dc = WindowsAPI.CreateCompatibleDC(SourceDC);
                bitmap = WindowsAPI.CreateCompatibleBitmap(SourceDC, width, height);
                WindowsAPI.ReleaseDC(Handle, SourceDC);
                WindowsAPI.SelectObject(dc, bitmap);
            }
            return dc;
        }

        internal void UpdateDC(IntPtr SourceDC)
        {
            // The flag is cleared even when no copy was made, so a second UpdateDC without a new
            // ResetDC does nothing.
            if (enableUpdate)
                WindowsAPI.BitBlt(dc, 0, 0, width, height, SourceDC, 0, 0, rop);
            enableUpdate = false;
        }

        internal IntPtr DC
        {
            get { return dc; }
        }
    }
}

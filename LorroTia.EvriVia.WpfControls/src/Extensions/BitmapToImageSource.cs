using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LorroTia.EvriVia.WpfControls.Extensions
{
    /// <summary>
    /// Provides extension methods for converting <see cref="Bitmap"/> to <see cref="ImageSource"/>.
    /// </summary>
    public static class BitmapToImageSource
    {
        /// <summary>
        /// Converts a <see cref="Bitmap"/> to an <see cref="ImageSource"/>.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap"/> to be converted.</param>
        /// <returns>The converted <see cref="ImageSource"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="bitmap"/> is null.</exception>
        [MediaPermission(SecurityAction.Demand, Image = MediaPermissionImage.AllImage)]
        public static ImageSource ToImageSource(this Bitmap bitmap)
        {
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // GetHbitmap creates a new GDI handle that belongs to the caller, so it must be
            // deleted after use.
            IntPtr ptr = bitmap.GetHbitmap();
            // CreateBitmapSourceFromHBitmap copies the pixels, so the handle can be deleted right
            // after this call.
            BitmapSource retVal = Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // release the HBitmap using the win32 api otherwise a gdi leak is generated.
            DeleteObject(ptr);

            return retVal;
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}

/*
 * Four image format values numbered 0 to 3, Png first.
 */
namespace Dalronia.Annotations
{
  internal enum ImageFormat2 { Png, Jpeg, Gif, Bmp }
}

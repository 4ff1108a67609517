namespace Dalronia.n1AAF
{
  internal enum ImageFormat2 { Png, Jpeg, Gif, Bmp }
}

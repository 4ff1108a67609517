namespace Imaging.Core.Codecs.Internal
{
  /// <summary>
  /// Index of a sample (palette entry) carried with a point; no member is read by its users.
  /// </summary>
  internal struct SampleIndex
  {
  }

  /// <summary>
  /// Colour tree a quantizer pass keeps in its state; no member is read by its users.
  /// </summary>
  internal class ColorTree
  {
  }
}

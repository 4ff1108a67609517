namespace Dalronia.Xml.Formatting.Elements
{
  /// <summary>
  /// Flags, so one element can be both Block and Inline (value 3). The FO builder marks the
  /// ancestors of a float or a marker with ContainsFloat and ContainsMarker.
  /// </summary>
  [System.Flags]
  internal enum ElementFlags { Block = 1, Inline = 2, ContainsFloat = 4, ContainsMarker = 8 }
}

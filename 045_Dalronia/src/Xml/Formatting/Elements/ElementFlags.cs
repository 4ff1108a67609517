namespace Dalronia.Xml.Formatting.Elements
{
  /// <summary>
  /// Flags, so one element can be both Block and Inline (value 3).
  /// </summary>
  [System.Flags]
  internal enum ElementFlags { Block = 1, Inline = 2 }
}

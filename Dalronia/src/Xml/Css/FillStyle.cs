namespace Dalronia.Xml.Css
{
  /// <summary>
  /// How a background image repeats along one axis (background-repeat).
  /// </summary>
  internal enum FillStyle { NoRepeat, Repeat, Round, Space }
}

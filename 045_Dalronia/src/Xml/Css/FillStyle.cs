namespace Dalronia.Xml.Css
{
  internal enum FillStyle { None, Solid, Pattern, Background }
}

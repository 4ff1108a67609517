namespace Dalronia.Xml.Css
{
  internal enum RenderState { Normal, Hover, Active, Focus }
}

/*
 * Eight states numbered 0 to 7; Normal is the default.
 */
namespace Dalronia.Xml.Css
{
  internal enum RenderState { Normal, Hover, Active, Focus, Descendant, Child, AdjacentSibling, GeneralSibling }
}

/*
 * Four values numbered 1 to 4; Default2 is 1, and 0 matches no member.
 */
namespace Dalronia.Xml.Css
{
  internal enum Position { Default2 = 1, First, Left, Right }
}

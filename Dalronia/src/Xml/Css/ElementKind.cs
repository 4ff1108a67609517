/*
 * Selector keyword names in alphabetical order from 1, so 0, an unset value, matches no member.
 */
namespace Dalronia.Xml.Css
{
  internal enum ElementKind
  {
    Active = 1, After, Before, Checked, Disabled, Empty,
    Enabled, FirstChild, FirstLetter, FirstLine, FirstOfType, Focus, Hover, Indeterminate, Lang, LastChild,
    LastOfType, Link, Not, NthChild, NthLastChild, NthLastOfType, NthOfType, OnlyChild, OnlyOfType, Root,
    Selection, Target, Visited
  }
}

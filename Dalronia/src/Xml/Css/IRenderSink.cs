/*
 * Interface with AddChildNodes and ApplyCounters, and sixteen color names numbered 1 to 16, none
 * at zero.
 */
using System.Collections.Generic;
using Dalronia.Collections;

namespace Dalronia.Xml.Css
{
  internal interface IRenderSink
  {
    void AddChildNodes(List<SelectorEntry> entries, TagTable tags);
    void ApplyCounters();
  }
  internal enum ColorIndex
  {
    Black = 1, Silver, Gray, White, Maroon, Red, Purple,
    Fuchsia, Green, Lime, Olive, Yellow,
    Navy, Blue, Teal, Aqua
  }
}

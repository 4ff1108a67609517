/*
 * Loads a set of code points from a text file once, in the constructor, and then answers
 * membership queries against it. The constructor skips lines that are blank after trimming and
 * lines that start with '#'. Every other line must hold either one number, kept as a single value,
 * or two numbers, kept as an inclusive range. If any line is malformed, the constructor stops and
 * throws, so no partial set is kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Dalronia.Drawing.Text {
  internal class IdeographSet : IGlyphFilter {
    private struct Range {
      public int Start { get; set; }
      public int End { get; set; }
    }

    private int[] singles;
    private Range[] ranges;

    public IdeographSet(string path) {  
      List<int> list1 = new List<int>();
      List<Range> rangeList = new List<Range>();

      // Each number is either decimal or 'x' followed by hex digits, and IgnoreCase also accepts
      // 'X' and lowercase hex. For example, "x10 20" yields the range 16..20.
      Regex regex = new Regex(@"^(?<first>(x[0-9A-F]+|\d+))(\s+(?<second>(x[0-9A-F]+|\d+)))?$", RegexOptions.IgnoreCase);

      string[] lines = File.ReadAllLines(path);

      for (int i = 0; i < lines.Length; i++) {

        string line;

        line = lines[i].Trim();

        if (!string.IsNullOrEmpty(line) && !line.StartsWith("#")) {
          Match m = regex.Match(line);

          if (m.Success) {
            // Values too large for an int make Convert throw, and that error is rethrown below as
            // the same config error.
            try {
              int first = m.Groups["first"].Value.StartsWith("x", StringComparison.InvariantCultureIgnoreCase) ? Convert.ToInt32(m.Groups["first"].Value.Substring(1), 16) : Convert.ToInt32(m.Groups["first"].Value, 10);

              if (m.Groups["second"].Success) {
                int second = m.Groups["second"].Value.StartsWith("x", StringComparison.InvariantCultureIgnoreCase) ? Convert.ToInt32(m.Groups["second"].Value.Substring(1), 16) : Convert.ToInt32(m.Groups["second"].Value, 10);

                // The start and end are not reordered, so a line such as "20 10" gives a range
                // that matches nothing.
                rangeList.Add(new Range { Start = first, End = second });
              } else {
                list1.Add(first);
              }
            } catch (Exception) {
              // The line index i is zero-based, so it is one less than the line number shown in an
              // editor.
              throw new ApplicationException(string.Format("Invalid ideograph config file, line {0}.", i));
            }
          } else {
            throw new ApplicationException(string.Format("Invalid ideograph config file, line {0}.", i));
          }
        }
      }

      singles = list1.ToArray();
      ranges = rangeList.ToArray();
    }

    /// <summary>
    /// Ranges are scanned first and then the singles, both linearly, so cost grows with file size.
    /// An empty file makes every query return false.
    /// </summary>
    public bool IsIncluded(int characterToTest) {
      for (int i = 0; i < ranges.Length; i++) {
        if (ranges[i].Start <= characterToTest && characterToTest <= ranges[i].End) {
          return true;
        }
      }

      return Array.IndexOf(singles, characterToTest) != -1;
    }
  }
}

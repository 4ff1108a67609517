using System;
using System.Collections.Generic;
using Dalronia.Charting.Formatting;

namespace Dalronia.Publishing.Expressions.Operators
{
    /// <summary>
    /// Wrapper for processing and calculation formula in Excel document.
    /// </summary>
    internal class RangeReference : IExpressionNode
    {
        private readonly List<IExpressionNode> items;
        private readonly EvaluationContext context;

        #region Constructors

        /// <summary>
        /// Resolves a reference such as Sheet1!A1:B2 or A1:B2 into one node per cell. A name with a
        /// sheet part is looked up among layout.Document's sheets; otherwise the range is read from
        /// the given layout. Throws ArgumentException when the named sheet does not exist.
        /// </summary>
        public RangeReference(string fullName, TableLayout layout, TableLayout.CellMapping format, EvaluationContext context)
        {
            this.context = context;
            items = new List<IExpressionNode>();

            string range;
            string sheet = SplitName(fullName, out range);

            if (sheet != null)
            {
                TableLayout sheetLayout = FindSheet(layout.Document, sheet);
                if (sheetLayout != null)
                {
                    // Cells come from sheetLayout's range, and ReadCells resolves and parses them
                    // against sheetLayout.
                    ReadCells(sheetLayout.GetRange(range, format), sheetLayout);
                }
                else
                {
                    throw new ArgumentException("Sheet " + sheet + " is not found in the document.");
                }
            }
            else
            {
                ReadCells(layout.GetRange(fullName, format), layout);
            }
        }

        #endregion Constructors

        #region Private Static Methods

        /// <summary>
        /// Return sheet from the document by name
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="name">sheet name</param>
        /// <returns>sheet</returns>
        static TableLayout FindSheet(Dalronia.Layout.Formatting.WorkbookFormatter document, string name)
        {
            // Exact, case-sensitive name comparison; the first matching sheet wins, and null is
            // returned when none matches.
            foreach (TableLayout sheet in document.Sheets)
            {
                if (sheet.Name == name)
                {
                    return sheet;
                }
            }
            return null;
        }

        /// <summary>
        /// Split full name that consist of sheet name and range and return sheet name. Range in range parametr
        /// </summary>
        /// <param name="fullName">Full name range</param>
        /// <param name="range">Range</param>
        /// <returns>sheet name</returns>
        static string SplitName(string fullName, out string range)
        {
            range = String.Empty;
            // Without '!' the sheet is null and range is empty; the caller then uses the whole
            // name as the range.
            if (!fullName.Contains("!"))
            {
                return null;
            }

            // LastIndexOf keeps a '!' inside a quoted sheet name in the name: "'My!Sheet'!A1"
            // gives name "My!Sheet" and range "A1".
            int p = fullName.LastIndexOf('!');
            string name = fullName.Substring(0, p);
            range = fullName.Substring(p + 1, fullName.Length - p - 1);

            // One quote is stripped at each end independently, so a name with only a leading or
            // only a trailing quote is still trimmed.
            if (name.StartsWith("\'"))
            {
                name = name.Substring(1, name.Length - 1);
            }
            if (name.EndsWith("\'"))
            {
                name = name.Substring(0, name.Length - 1);
            }
            return name;
        }
        #endregion Private Static Methods

        #region Вспомогательные методы

        /// <summary>
        /// Get wrapper of range in excel document
        /// </summary>
        /// <param name="cursor">range</param>
        /// <param name="layout">document</param>
        /// <param name="formula">formula of current cell</param>
        /// <param name="value">value of current cell</param>
        /// <param name="text">text value of current cell</param>
        /// <param name="format">format of cell</param>
        static void ResolveCell(Dalronia.Charting.Formatting.CellCursor cursor, TableLayout layout, out string formula, out string value, out string text, out TableLayout.CellMapping format)
        {
            // text is always set to null here; only formula, value and format come from the
            // layout.
            text = null;
            layout.ResolveCell(cursor, out formula, out value, out format);
        }

        #endregion Вспомогательные методы

        #region Приватные методы

        /// <summary>
        /// Return CellValue object from the string.
        /// </summary>
        /// <param name="value">string valur</param>
        /// <returns>expression</returns>
        static CellValue ParseValue(string value)
        {
            // A null or empty cell value counts as the number 0.
            if (String.IsNullOrEmpty(value))
            {
                return new CellValue(CellType.Number, 0.0);
            }

            double number;
            // TryParse uses the current culture, so decimal and group separators follow that
            // culture.
            if (Double.TryParse(value, out number))
            {
                return new CellValue(CellType.Number, number);
            }

            return new CellValue(CellType.String, value);
        }

        #endregion Приватные методы

        #region Private Method

        /// <summary>
        /// Read cells of range and form list of internal excel expression
        /// </summary>
        /// <param name="cells">sample</param>
        /// <param name="layout">document</param>
        void ReadCells(TableLayout.CellEnumerator cells, TableLayout layout)
        {
            // Cells are added in enumerator order. A cell with no formula, text or value adds no
            // node, so Arguments can be shorter than the range.
            while (cells.MoveNext())
            {
                // In HasRightRule mode each cell becomes a Reference constant holding its A1-style
                // name, not its content.
                if (layout.HasRightRule)
                {
                    string name = String.Empty;
                    int col = cells.Current.Address.Column;
                    // Converts the zero-based column to letters in bijective base 26: 0 gives A,
                    // 25 gives Z, 26 gives AA, 701 gives ZZ.
                    do
                    {
                        name = (char)(col % 26 + 'A') + name;
                        col = col / 26 - 1;
                    } while (col >= 0);

                    // The row is zero-based, so column 2 and row 4 give "C5".
                    name = name + (cells.Current.Address.Row + 1);

                    items.Add(new ConstantNode(new CellValue(CellType.Reference, name), context));
                    continue;
                }

                string formula, value, text;
                TableLayout.CellMapping format;
                ResolveCell(cells.Current, layout, out formula, out value, out text, out format);

                if (!String.IsNullOrEmpty(formula))
                {
                    // Each formula cell is parsed on its own, from index 0 of its own text.
                    var formulaStr = NumberReader.Create(formula);
                    int index = 0;
                    var expression = FormulaParser.ParseExpression(formulaStr, ref index, layout, format, context, 0, true, true, true);
                    items.Add(expression);
                }
                else if (!String.IsNullOrEmpty(text))
                {
                    items.Add(new ConstantNode(new CellValue(CellType.String, text), context));
                }
                else if (value != null)
                {
                    items.Add(new ConstantNode(ParseValue(value), context));
                }
            }
        }

        #endregion Private Method

        #region Свойства

        /// <summary>
        /// Список выражений, которые находятся внутри
        /// </summary>
        public IList<IExpressionNode> Arguments
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Результат вычисления выражения
        /// </summary>
        public CellValue Result
        {
            get
            {
                // The range's result is the last item's result; an empty range yields the number
                // 0.
                if (items.Count > 0)
                {
                    return items[items.Count - 1].Result;
                }
                return new CellValue(CellType.Number, 0.0);
            }
        }

        /// <summary>
        /// Строковое значение выражения
        /// </summary>
        public string Value
        {
            get
            {
                return Result.ToString();
            }
        }

        /// <summary>
        /// Количество элементов в выражении
        /// </summary>
        public int Count
        {
            get
            {
                // Sums the nested counts, so a parsed formula cell contributes its own count, not
                // 1.
                int sum = 0;
                if (items != null)
                {
                    foreach (var expression in items)
                    {
                        sum += expression.Count;
                    }
                }
                return sum;
            }
        }

        #endregion Свойства
    }
}

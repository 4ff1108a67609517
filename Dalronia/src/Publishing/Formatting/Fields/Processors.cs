/*
 * Field handlers, one class per kind of field instruction. Most Evaluate overrides first call
 * SplitSwitches to fill parsedArguments, then rewrite its Words and pass them, with any switches,
 * to BuildResult to get a FieldResult. Some handlers also override TryApplyResult to change the
 * imported XML around the field's result node and to set the ImportAction passed by reference.
 * FieldProcessor supplies shared state: a page-number lookup, the import options, the document
 * parser and the map from elements to included documents. MappedField returns null from Evaluate
 * once it has substituted words; its subclasses FormulaField and IfField use that null as the
 * signal to go on computing from the mapped words.
 */
namespace Dalronia.Publishing.Formatting.Fields
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Dalronia.Xml;
    using Dalronia.Documents.Theme;

    #region class DateField
    /// <summary>
    /// Formats the date given at construction in the culture named by the parent element's style.
    /// Evaluate caches the text so that TryApplyResult can write it later.
    /// </summary>
    internal class DateField : TokenizedField
    {
        private System.DateTime date;
        private string resultText = "";

        public DateField(
            string name,
            CoreSchemaLoader context,
            string code,
            DateTime date,
            DocumentElement2 element) :
            base(name, context, code, element)
        {
            this.date = date;
        }

        public override FieldResult Evaluate()
        {
            this.SplitSwitches();
            DocumentElement2 parent = (DocumentElement2)this.element.Parent;
            // Resolve runs before the Prefix key is read, so the name comes from the resolved
            // style. AppliedStyle is used only when the element style gives no name.
            parent.ElementStyle.Resolve();
            string cultureName = parent.ElementStyle.Get<string>(Keys.Prefix);
            if (string.IsNullOrEmpty(cultureName)
                && parent.AppliedStyle != null)
                cultureName = parent.AppliedStyle.Get<string>(Keys.Prefix);

            CultureInfo culture;
            if (string.IsNullOrEmpty(cultureName))
            {
                culture = CultureInfo.InvariantCulture;
            }
            else
            {
                // An unrecognised culture name makes CreateSpecificCulture throw
                // ArgumentException; formatting then falls back to the invariant culture.
                try
                {
                    culture = CultureInfo.CreateSpecificCulture(cultureName);
                }
                catch (ArgumentException)
                {
                    culture = CultureInfo.InvariantCulture;
                }
            }

            if (culture.IsNeutralCulture)
                culture = CultureInfo.InvariantCulture;

            // With no culture name, the fixed month/day/four-digit-year pattern is used. Otherwise
            // the culture's short date pattern "d" is used. When a bad name falls back to
            // invariant, "d" yields the same MM/dd/yyyy layout.
            var text = string.IsNullOrEmpty(cultureName)
                ? this.date.ToString("MM/dd/yyyy", culture)
                : this.date.ToString("d", culture);
            var result = this.BuildResult(new[] { text }, this.parsedArguments.Switches.ToArray());
          // TryApplyResult writes this cached text, so Evaluate must run first; otherwise the
          // initial empty string is written.
          this.resultText = result.Text;
            return result;
        }

        /// <summary>
        /// Only acts on nodes whose name matches one of the two codes, and only if the action is
        /// not already Skip. The node is replaced at the same position by a new annotation-type
        /// element. Only the first TextElement child is moved into it, carrying the evaluated text,
        /// and the action becomes Skip. Any non-matching node also sets Skip and returns false.
        /// </summary>
        public override bool TryApplyResult(IXmlNode node, ref FieldProcessor.ImportAction action)
        {
            if (node.Name.LocalName.Code == 2756
                || node.Name.LocalNameHash == 5302)
            {
                if (action == FieldProcessor.ImportAction.Skip)
                    return false;
                IXmlNode replacement = new DocumentElement2(this.context.annotationType, node.Parent, node.Info);
                foreach (TextElement textNode in node.Children3)
                {
                    textNode.Text = this.resultText;
                    replacement.Children3.Add((IXmlNode)textNode);
                    break;
                }
                // The replacement is inserted before the original is removed, so IndexOf still
                // finds the original's position.
                node.Parent.Children3.Insert(node.Parent.Children3.IndexOf(node), replacement);
                node.Parent.Children3.Remove(node);
                node = replacement;
                action = FieldProcessor.ImportAction.Skip;
                return true;
            }
            action = FieldProcessor.ImportAction.Skip;
            return false;
        }
    }

    #endregion

    #region class LastModTimeField
    /// <summary>
    /// Ignores the document's culture. It always uses the en-US culture and the 24-hour "HH:mm:ss"
    /// pattern, so five past two in the afternoon gives "14:05:00".
    /// </summary>
    internal class TimeField : TokenizedField
    {
        private DateTime time;

        public TimeField(
            string name,
            CoreSchemaLoader context,
            string code,
            DateTime time,
            DocumentElement2 element) :
            base(name, context, code, element)
        {
            this.time = time;
        }

        public override FieldResult Evaluate()
        {
            this.SplitSwitches();
            IFormatProvider provider = new CultureInfo("EN-US");
            var text = this.time.ToString("HH:mm:ss", provider);
            return this.BuildResult(new[] { text }, this.parsedArguments.Switches.ToArray());
        }
    }
    #endregion

    #region class TOC
    /// <summary>
    /// Does not call SplitSwitches. The whole instruction string is passed as the single word with
    /// no switches, and the result is locked. A null text becomes empty.
    /// </summary>
    internal class PlaceholderField : TokenizedField
    {
        public PlaceholderField(string name, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
        }

        public override FieldResult Evaluate()
        {
            var result = this.BuildResult(new[] { this.instruction }, null);
            result.IsLocked = true;
            if (result.Text == null)
                result.Text = string.Empty;
            return result;
        }
    }
    #endregion

    #region class PageRef
    /// <summary>
    /// The first word is a key into the FieldProcessor indexer. The word list is then replaced by
    /// the value found, or left empty if the lookup returns null. Switches are kept for
    /// BuildResult, so with a key mapped to "3" the result is built from Words ["3"].
    /// </summary>
    internal class RefField : TokenizedField
    {
        protected FieldProcessor variables;

        public RefField(string name, FieldProcessor variables, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
            this.variables = variables;
        }

        public override FieldResult Evaluate()
        {
            this.SplitSwitches();
            var key = this.parsedArguments.Words[0];
            var pageNumber = this.variables[key];
            this.parsedArguments.Words.Clear();
            if (pageNumber != null)
                this.parsedArguments.Words.Add(pageNumber);
            return this.BuildResult(this.parsedArguments);
        }
    }
    #endregion

    #region class MacroButton
    /// <summary>
    /// Joins words 1 to n with single spaces and leaves out word 0. Words ["NoMacro", "Click",
    /// "here"] give "Click here". BuildResult is not called, so switches have no effect on the
    /// text.
    /// </summary>
    internal class JoinField : TokenizedField
    {
        protected FieldProcessor variables;

        public JoinField(string name, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
        }

        public override FieldResult Evaluate()
        {
            this.SplitSwitches();
            var first = this.parsedArguments.Words[0];
            var builder = new System.Text.StringBuilder();
            for (int i = 1; i < this.parsedArguments.Words.Count; i++)
            {
                builder.Append(this.parsedArguments.Words[i]);
                if (i != this.parsedArguments.Words.Count - 1)
                    builder.Append(' ');
            }
            return new FieldResult(this.Name)
                   {
                       Text = builder.ToString(),
                   };
        }
    }
    #endregion

    #region class NumPages

    /// <summary>
    /// Always yields "1". TryApplyResult returns false without touching the action or the node.
    /// </summary>
    internal class ConstantField : TokenizedField
    {
        public ConstantField(string name, FieldProcessor variables, CoreSchemaLoader context, string code) : 
            base(name, context, code, null)
        {
        }

        public override FieldResult Evaluate()
        {
            return this.BuildResult(new[] { "1" }, null);
        }

        public override bool TryApplyResult(IXmlNode node, ref FieldProcessor.ImportAction action)
        {
            return false;
        }
    }
    #endregion

    #region class MappedField
    /// <summary>
    /// Replacements is write-only and is set from outside before Evaluate runs. Words that exactly
    /// match a key are swapped for their value.
    /// </summary>
    internal class MappedField : TokenizedField
    {
        private Dictionary<string, string> replacements;

        public MappedField(string name, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
        }

        public Dictionary<string, string> Replacements
        {
            set { this.replacements = value; }
        }

        public override FieldResult Evaluate()
        {
            // Without replacements, the result is built from no words and locked. Its null text
            // becomes empty unless the instruction contains MERGEFIELD, where it stays null.
            if (this.replacements == null)
            {
                FieldResult result = this.BuildResult(null, null);
                result.IsLocked = true;
                if (result.Text == null &&
                    !this.instruction.Contains("MERGEFIELD"))
                    result.Text = string.Empty;
                return result;
            }

            // Words are cleared before SplitSwitches, so tokens from an earlier evaluation are not
            // kept.
            this.parsedArguments.Words.Clear();
            this.SplitSwitches();
            if (this.replacements != null)
            {
                // Iterates over a copy while writing into the original list. With {"Total": "12"},
                // Words ["Total", "+", "3"] become ["12", "+", "3"].
                var list = new List<string>(this.parsedArguments.Words);
                for (int i = 0; i < list.Count; i++)
                {
                    if (this.replacements.ContainsKey(list[i]))
                        this.parsedArguments.Words[i] = this.replacements[list[i]];
                }
            }

            // Null tells FormulaField and IfField to carry on with the mapped words.
            return null;
        }
    }
    #endregion

    #region class CalculateField
    /// <summary>
    /// Evaluates left to right with no operator precedence. Words ["12", "+", "3", "*", "2"] give
    /// 12, then 15, then 30.
    /// </summary>
    internal class FormulaField : MappedField
    {
        public FormulaField(string name, FieldProcessor variables, CoreSchemaLoader context, string code) :
            base(name, context, code)
        {
        }

        public override FieldResult Evaluate()
        {
            var res = base.Evaluate();
            if (res != null)
                return res;

            // NaN means no number has been seen yet. Only the first word that starts with a digit
            // sets the total; later bare numbers are ignored. An operator that comes before any
            // number leaves the total NaN, and then no result word is produced.
            double total = double.NaN;
            for (var i = 0; i < this.parsedArguments.Words.Count; i++)
            {
                // Words starting with any character other than a digit or one of the four
                // operators are skipped.
                switch (this.parsedArguments.Words[i][0])
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        double result;
                        if (
                            double.TryParse(this.parsedArguments.Words[i], out result) &&
                            double.IsNaN(total))
                            total = result;
                        break;

                    // The operand is either attached to the operator, as in "+3", or taken from
                    // the next word. In that case ++i consumes the next word so the loop does not
                    // read it again. An operand that fails to parse becomes 0, because TryParse
                    // sets it to 0.
                    case '+':
                        if (this.parsedArguments.Words[i].Length > 1)
                            double.TryParse(this.parsedArguments.Words[i].Substring(1), out result);
                        else
                            double.TryParse(this.parsedArguments.Words[++i], out result);
                        total += result;
                        break;

                    case '-':
                        if (this.parsedArguments.Words[i].Length > 1)
                            double.TryParse(this.parsedArguments.Words[i].Substring(1), out result);
                        else
                            double.TryParse(this.parsedArguments.Words[++i], out result);
                        total -= result;
                        break;

                    case '*':
                        if (this.parsedArguments.Words[i].Length > 1)
                            double.TryParse(this.parsedArguments.Words[i].Substring(1), out result);
                        else
                            double.TryParse(this.parsedArguments.Words[++i], out result);
                        total *= result;
                        break;

                    case '/':
                        if (this.parsedArguments.Words[i].Length > 1)
                            double.TryParse(this.parsedArguments.Words[i].Substring(1), out result);
                        else
                            double.TryParse(this.parsedArguments.Words[++i], out result);
                        total /= result;
                        break;
                }
            }

            // Words end up holding the total, formatted with the current culture, or nothing if
            // the total stayed NaN.
            this.parsedArguments.Words.Clear();
            if (!double.IsNaN(total))
                this.parsedArguments.Words.Add(total.ToString());
            return this.BuildResult(this.parsedArguments);
        }
    }
    #endregion

    #region class IncludeTextField
    /// <summary>
    /// Does its work in TryApplyResult only. The first token is a path, parsed as an XML input
    /// source relative to the options' source and using the publisher's streams.
    /// </summary>
    internal class IncludeTextField : TokenizedField
    {
        private FieldProcessor variables;

        public IncludeTextField(string name, FieldProcessor variables, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
            this.variables = variables;
        }

        public override bool TryApplyResult(IXmlNode node, ref FieldProcessor.ImportAction action)
        {
            var path = this.tokens[0];
            XmlTreeParser parser = this.variables.DocumentRoot;
            try
            {
                var source = Dalronia.IO.InputSource.Create(
                    path,
                    "xml",
                    this.variables.Options.Source,
                    path,
                    this.variables.Options.PublisherSettings.Streams);
                // The parsed root is recorded against the grandparent of the result node, but only
                // if that grandparent is not mapped yet; an earlier mapping is kept. On success
                // the action becomes Skip and the method returns false.
                var doc = parser.Parse(source, new Log());
                if (!this.variables.ElementMap.ContainsKey((DocumentElement2) node.Parent.Parent))
                    this.variables.ElementMap.Add((DocumentElement2)node.Parent.Parent, (DocumentElement2)doc.RootNode);
                action = FieldProcessor.ImportAction.Skip;
            }
            catch (FileNotFoundException)
            {
                // A missing file returns true and leaves the action unchanged. Other exceptions
                // are not caught.
                return true;
            }

            return false;
        }
    }
    #endregion

    #region class IfField
    /// <summary>
    /// Needs at least four words after mapping: left operand, operator, right operand and the
    /// true-branch text, with an optional fifth false-branch text. With fewer words it returns a
    /// result named "IF" with no text.
    /// </summary>
    internal class IfField : MappedField
    {
        protected FieldProcessor variables;
        protected FieldNode currentNode;

        public IfField(string name, FieldProcessor variables, CoreSchemaLoader context, string code) :
            base(name, context, code)
        {
            this.variables = variables;
        }

        public override FieldResult Evaluate()
        {
            var res = base.Evaluate();
            if (res != null)
                return res;

            if (this.parsedArguments.Words.Count >= 4)
            {
                var x1 = this.parsedArguments.Words.Count > 0 ? this.parsedArguments.Words[0] : string.Empty;
                var op = this.parsedArguments.Words.Count > 1 ? this.parsedArguments.Words[1] : string.Empty;
                var x2 = this.parsedArguments.Words.Count > 2 ? this.parsedArguments.Words[2] : string.Empty;
                var y = this.parsedArguments.Words.Count > 3 ? this.parsedArguments.Words[3] : string.Empty;
                var s = this.parsedArguments.Words.Count > 4 ? this.parsedArguments.Words[4] : string.Empty;

                string outcome = null;

                // Special case: the operator slot holds an integer, and its parity picks the text
                // "Even" or "Odd". "7" gives "Odd". A non-integer gives no result word.
                if (x1 == "=INT(MOD(")
                {
                    var number = 0;
                    if (Int32.TryParse(op, out number))
                    {
                        outcome = (number%2) == 0
                                    ? "Even"
                                    : "Odd";
                    }
                }
                else
                {
                    // Comparisons are culture-sensitive string comparisons, not numeric ones. "10"
                    // < "9" is true, because '1' sorts before '9'. An unknown operator gives no
                    // result word. A false outcome with no fifth word gives an empty-string word.
                    switch (op)
                    {
                        case FieldNames.EqualsSign:
                            outcome = (String.Compare(x1, x2) == 0) ? y : s;
                            break;

                        case "<>":
                            outcome = (String.Compare(x1, x2) != 0) ? y : s;
                            break;

                        case "<=":
                            outcome = (String.Compare(x1, x2) <= 0) ? y : s;
                            break;

                        case "<":
                            outcome = (String.Compare(x1, x2) < 0) ? y : s;
                            break;

                        case ">=":
                            outcome = (String.Compare(x1, x2) >= 0) ? y : s;
                            break;

                        case ">":
                            outcome = (String.Compare(x1, x2) > 0) ? y : s;
                            break;
                    }
                }

                this.parsedArguments.Words.Clear();
                if (outcome != null)
                    this.parsedArguments.Words.Add(outcome);
                return this.BuildResult(this.parsedArguments);
            }

            return new FieldResult("IF");
        }
    }
    #endregion

    #region class FieldWrapper
    /// <summary>
    /// Matching nodes have all their children moved into a new annotation-type element, which takes
    /// the node's place. It returns true and leaves the action unchanged. Any other node sets the
    /// action to Skip and returns false.
    /// </summary>
    internal class FieldWrapper : TokenizedField
    {
        protected FieldProcessor variables;

        public FieldWrapper(string name, FieldProcessor variables, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
            this.variables = variables;
        }

        public override bool TryApplyResult(IXmlNode node, ref FieldProcessor.ImportAction action)
        {
            if (node.Name.LocalName.Code == 2756)
            {
                IXmlNode wrapper = new DocumentElement2(this.context.annotationType, node.Parent, node.Info);
                foreach (IXmlNode child in node.Children3)
                    wrapper.Children3.Add(child);
                node.Parent.Children3.Insert(node.Parent.Children3.IndexOf(node), wrapper);
                node.Parent.Children3.Remove(node);
                node = wrapper;
                return true;
            }
            action = FieldProcessor.ImportAction.Skip;
            return false;
        }
    }
    #endregion

    #region class FormFieldCheckBox
    /// <summary>
    /// Decides the checked state either from base64 data in Format or from form data under
    /// ResultNode. Without either, it returns a result named "FORMCHECKBOX" with no text. Evaluate
    /// must run before TryApplyResult, because that is where size is set.
    /// </summary>
    internal class CheckBoxField : TokenizedField
    {
        private double size = double.NaN;

        public CheckBoxField(string name, CoreSchemaLoader context, string code) : 
            base(name, context, code, null)
		{
        }

        public override FieldResult Evaluate()
        {
            this.SplitSwitches();
            var isChecked = false;
            if (this.Format != null)
            {
                // Line breaks are removed before decoding. The last nonzero byte decides the
                // state: the box is checked only if that byte is 1. Data ending in 1, 0, 0 is
                // checked, and all-zero data is unchecked.
                this.Format = this.Format.Replace("\n", "");
                var data = Convert.FromBase64String(this.Format);
                for (var i = data.Length - 1; i >= 0; i--)
                {
                    if (data[i] != 0)
                    {
                        isChecked = (data[i] == 1);
                        break;
                    }
                }
                // When byte 5 is 4 or 6, byte 8 becomes the size.
                if (data[5] == 0x04 ||
                    data[5] == 0x06)
                    this.size = data[8];
            }
            else if (this.ResultNode != null)
            {
                var formData =
                    ((DocumentElement2) this.ResultNode).SelectSingleNode(
                        new[] {486540095});
                if (formData != null)
                {
                    // The box counts as checked if any child with id 833 or 1417 lacks the
                    // attribute or has an attribute of Type 4. No child ever resets it to
                    // unchecked.
                    foreach (DocumentElement2 child in formData.Children3)
                    {
                        if (child.NameId == 833 ||
                            child.NameId == 1417)
                        {
                            if (child.Attributes[486545120] == null ||
                                child.Attributes[486545120].Type == 0x04)
                                isChecked = true;
                        }
                    }
                    var checkBox = formData.SelectSingleNode(
                            new[] {486544161});
                    if (checkBox != null)
                        this.size =
                            ((Dalronia.Xml.Attributes.NumberAttribute)
                             checkBox.Attributes[486545120]).Number*1.13;
                }
            }
            else
            {
                return new FieldResult("FORMCHECKBOX");
            }

            // A single-character symbol, chosen by state, to be drawn in the font that
            // TryApplyResult sets.
            var symbol = isChecked ? new string('T', 1) : new string('£', 1);

            return this.BuildResult(new[] { symbol }, null);
        }

        /// <summary>
        /// Sets the symbol font name as both the font name and the Uri, turns off bold and
        /// strikethrough, and applies the size as line width when it is known. It only acts when
        /// the parent is a DocumentElement2, always returns false and leaves the action unchanged.
        /// </summary>
        public override bool TryApplyResult(IXmlNode node, ref FieldProcessor.ImportAction action)
        {
            if (node.Parent is DocumentElement2)
            {
                ((DocumentElement2)node.Parent).ElementStyle.Set(Keys.FontName, "Wingdings 2");
                ((DocumentElement2)node.Parent).ElementStyle.Set(Keys.Uri, "Wingdings 2");
                ((DocumentElement2)node.Parent).ElementStyle.Set(Keys.Bold, false);
                ((DocumentElement2)node.Parent).ElementStyle.Set(Keys.Strikethrough, false);
                if (!double.IsNaN(this.size))
                    ((DocumentElement2)node.Parent).ElementStyle.Set(Keys.LineWidth, this.size);
            }

            return false;
        }
    }
    #endregion

    #region class FormFieldText
    internal class FormTextField : TokenizedField
    {
        private double size = double.NaN;

        public FormTextField(string name, CoreSchemaLoader context, string code) :
            base(name, context, code, null)
        {
        }

        /// <summary>
        /// The text is the string form of the attribute on the node found by the two-id path. It
        /// stays empty if there is no result node, no matching node or no attribute.
        /// </summary>
        public override FieldResult Evaluate()
        {
            this.SplitSwitches();
            var text = "";
            if (this.ResultNode != null)
            {
                var textNode =
                    ((DocumentElement2) this.ResultNode).SelectSingleNode(new []
                                                         {486544753, 486540681});
                if (textNode != null && textNode.Attributes[486545120]!=null)
                    text = textNode.Attributes[486545120].ToString();
            }

            return this.BuildResult(new[] { text }, null);
        }
    }
    #endregion
}

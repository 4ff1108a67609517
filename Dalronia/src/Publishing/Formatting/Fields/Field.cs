/*
 * Base type for document fields, plus the factory that turns a raw field instruction into the
 * matching field object. Create splits off the leading keyword as the field name and picks a
 * subclass by the upper-cased keyword. For an unknown keyword it falls back to a plain Field,
 * whose Evaluate yields an empty result and whose TryApplyResult declines, so no text is ever
 * applied for it. Format and ResultNode are set by the caller after construction, before
 * evaluation.
 */
using System;
using Dalronia.Xml;

namespace Dalronia.Publishing.Formatting.Fields {
    internal class Field {
        #region Properties
        private string name;

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        /// <summary>
        /// Holds the instruction text after the keyword; subclasses read it, and the base methods
        /// do not.
        /// </summary>
        protected string instruction;
        private string format;
        private IXmlNode resultNode;

        public string Format {
            get {
                return format;
            }
            set {
                format = value;
            }
        }

        public IXmlNode ResultNode {
            get {
                return resultNode;
            }
            set {
                resultNode = value;
            }
        }

        #endregion

        public Field(string name, string instruction, string format) {
            this.name = name;
            this.instruction = instruction;
            this.format = format;
        }

        /// <summary>
        /// Leaves format null; FieldBuilder assigns it afterwards from the element it collected.
        /// </summary>
        public Field(string name, string instruction) {
            this.name = name;
            this.instruction = instruction;
            format = null;
        }

        public static Field Create(string code, CoreSchemaLoader context, FieldProcessor processor, 
            FieldNode node, DocumentElement2 element) {
            // Trimming first matters because the keyword is whatever comes before the first space,
            // tab or newline. The rest, including its leading separator, becomes the instruction:
            // for "  DATE \@ x " the name is "DATE" and the code is " \@ x".
            code = code.Trim();
            string fieldName = code.Split(' ', '\t', '\n')[0];
            code = code.Substring(fieldName.Length);

            string nodeText = null;
            // The node text is cut by the keyword's length, which assumes it begins with the same
            // keyword. Simple fields pass no node, so for them this stays null.
            if (node != null) {
                nodeText = node.ToString().Trim();
                nodeText = nodeText.Substring(fieldName.Length);
            }

            // Matching ignores case, but the original spelling is kept as the field name. IF and
            // "=" receive the node text instead of the instruction, and PAGE, NUMPAGES and PAGEREF
            // all share the placeholder type.
            switch (fieldName.ToUpper()) {
                case "DATE":
                    return new DateField(fieldName, context, code, processor.Time, element);
                case "PAGE":
                    return new PlaceholderField(fieldName, context, code);
                case "VAL":
                    return new TokenizedField(fieldName, context, code, null);
                case "NUMPAGES":
                    return new PlaceholderField(fieldName, context, code);
                case "PAGEREF":
                    return new PlaceholderField(fieldName, context, code);
                case "TOC":
                    return new TokenizedField(fieldName, context, code, null);
                case "IF":
                    return new IfField(fieldName, processor, context, nodeText);
                case "AUTHOR":
                    return new TokenizedField(fieldName, context, code, null);
                case "DOCPROPERTY":
                    return new RefField(fieldName, processor, context, code);
                case "TIME":
                    return new TimeField(fieldName, context, code, processor.Time, element);
                case "HYPERLINK":
                    return new FieldWrapper(fieldName, processor, context, code);
                case "FORMCHECKBOX":
                    return new CheckBoxField(fieldName, context, code);
                case "FORMTEXT":
                    return new FormTextField(fieldName, context, code);
                case "MACROBUTTON":
                    return new JoinField(fieldName, context, code);
                case "INCLUDETEXT":
                    return new IncludeTextField(fieldName, processor, context, code);
                case "AUTONUM":
                    return new ConstantField(fieldName, processor, context, code);
                case "=":
                    return new FormulaField(fieldName, processor, context, nodeText);
                default:
                    return new Field(fieldName, code);
            }
        }

        /// <summary>
        /// The base result carries no text, which the processor treats as nothing to write.
        /// </summary>
        public virtual FieldResult Evaluate() {
            return new FieldResult();
        }

        /// <summary>
        /// Returning false lets the processor write the result text itself; a subclass returns true
        /// to take over.
        /// </summary>
        public virtual bool TryApplyResult(IXmlNode element, ref FieldProcessor.ImportAction action) {
            return false;
        }
    }
}

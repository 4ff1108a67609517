/*
 * Holds the shared data types for field processing: the keyword constants that field instructions
 * start with, the result and argument records that evaluation passes around, and a text tree node.
 * A FieldNode's text is built by concatenating its own value with the text of each child in turn.
 * FieldResult is filled by the processors in Processors.cs, which may leave its Text null or mark
 * it locked.
 */
namespace Dalronia.Publishing.Formatting.Fields
{
    using System.Collections.Generic;
    using System.Xml;


    /// <summary>
    /// Keywords are upper case. IfField compares its operator word against EqualsSign, so "="
    /// serves as both a field keyword and a comparison operator.
    /// </summary>
    internal class FieldNames
    {
        public const string Author = "AUTHOR";
        public const string Page = "PAGE";
        public const string NumPages = "NUMPAGES";
        public const string Date = "DATE";
        public const string Toc = "TOC";
        public const string PageRef = "PAGEREF";
        public const string FormCheckBox = "FORMCHECKBOX";
        public const string If = "IF";
        public const string Val = "VAL";
        public const string DocProperty = "DOCPROPERTY";
        public const string Time = "TIME";
        public const string Hyperlink = "HYPERLINK";
        public const string MacroButton = "MACROBUTTON";
        public const string FormText = "FORMTEXT";
        public const string IncludeText = "INCLUDETEXT";
        public const string AutoNum = "AUTONUM";
        public const string EqualsSign = "=";
    }

    /// <summary>
    /// Text may stay null, as with the name-only results returned when a field has nothing to
    /// evaluate. IsLocked is set by PlaceholderField and by MappedField when no replacements are
    /// given.
    /// </summary>
    internal class FieldResult
    {
        public FieldResult() { }
        public FieldResult(string name) { Name = name; }
        public string Text { get; set; }
        public bool IsLocked { get; set; }
        public string Name { get; set; }
    }

    internal class FieldArgument
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public FieldArgument(string Name, string Value)
        {
            this.Name = Name;
            this.Value = Value;
        }
    }

    internal class FieldNode {
        private FieldNode parent;
        /// <summary>
        /// Builds the text depth-first, in pre-order. A node with Value "a" and children "b" and
        /// "c" gives "abc". A null Value or a null Children list adds nothing.
        /// </summary>
        public override string ToString() {
            var result = new System.Text.StringBuilder();
            if(Value != null) {
                result.Append(Value);
            }
            if(Children != null) {
                foreach(var node in Children) {
                    result.Append(node.ToString());
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// The setter allows Children to be set to null after construction, so ToString checks for
        /// null before iterating.
        /// </summary>
        public System.Collections.Generic.List<FieldNode> Children { get; set; }
        internal string Value { get; set; }
        /// <summary>
        /// Only the FieldNode(FieldNode) constructor sets this; the other constructors leave it
        /// null. That constructor does not add the node to the parent's Children.
        /// </summary>
        public FieldNode Parent { get { return parent; } }
        /// <summary>
        /// Chains to the parameterless constructor so that Children starts as an empty list.
        /// </summary>
        internal FieldNode(string value) : this() { this.Value = value; }
        public FieldNode() {
            this.Children = new System.Collections.Generic.List<FieldNode>();
        }
        public FieldNode(FieldNode parent) : this() {
            this.parent = parent;
        }
    }
}

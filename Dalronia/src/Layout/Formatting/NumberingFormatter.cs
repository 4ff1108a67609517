/*
 * Turns numbered document elements into label strings. Load reads the style, scope, start number
 * and position settings from child elements, then calls UpdateSequence to pick a number style
 * object (the decorator). Parse indexes child elements by their number attribute. GetLabel
 * resolves a node to a number and caches one label per number. Labels come from a running counter
 * in the order numbers are first requested, so the results depend on call order rather than on the
 * numbers' values.
 */
namespace Dalronia.Layout.Formatting {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using nfloat = System.Single;
    using Dalronia.Documents.Theme;
    using Dalronia.Publishing;

    internal class NumberingFormatter
    {
        private Dictionary<Int32, DocumentElement2> nodesByNumber = new Dictionary<Int32, DocumentElement2>();
        private int number;
        private int counter;
        private Dalronia.Publisher.Number.NumberStyle decorator;
        private ColorMode position;
        /// <summary>
        /// Maps a content element's Id to a zero-based index, in the order the Ids are first seen.
        /// It is created lazily and only used for elements without a number attribute.
        /// </summary>
        private Dictionary<Int32, Int32> numToHash;

        public StringTable Style = StringTable.Decimal;
        public FontSize Scope = FontSize.Document2;

        public NumberingFormatter()
        {
        }

        public void Parse(DocumentElement2 node) {

            foreach (DocumentElement2 child in node.Children3) {
                if (child.Attributes[0x1D000A37] != null) {
                    int n = (int) ((Dalronia.Xml.Attributes.NumberAttribute) child.Attributes[0x1D000A37]).Number;
                    // Add throws on a repeated key, so number attributes must be unique among the
                    // parsed children.
                    nodesByNumber.Add(n, child);
                }
            }

            // Rebuilds the decorator. If Parse runs before Load, the default Decimal style with
            // start number 0 is used.
            UpdateSequence();
        }

        public DocumentElement2 GetNode(Dalronia.Xml.IXmlNode node) {
            int number = 0;
            if (node.Attributes[0x1D000A37] != null) {
                number = (int) ((Dalronia.Xml.Attributes.NumberAttribute) node.Attributes[0x1D000A37]).Number;
            }
            // A node without the number attribute is looked up under 0, and the indexer throws if
            // no child was parsed under that number.
            return nodesByNumber[number];
        }

        public String GetLabel(Dalronia.Xml.IXmlNode node) {
            Int32 number = 0;

            switch (node.Name.LocalName.Code) {
                case 2235:
                    // find the enclosing content element
                    Dalronia.Xml.IXmlNode element = node;
                    // Walks up the parent chain until it reaches the element with code 2230, whose
                    // number labels this node.
                    while (element.Name.LocalName.Code != 2230)
                        element = element.Parent;

                    if (element.Attributes.Get(0x1D000A37) == null) {
                        if (numToHash == null)
                            numToHash = new Dictionary<Int32, Int32>();

                        Int32 hash = ((Dalronia.Formatting.Contents.ContentElement) element).Id;

                        // Example: Ids 40, 17, 40 get indices 0, 1, 0.
                        if (!numToHash.ContainsKey(hash))
                            numToHash.Add(hash, numToHash.Count);

                        // These indices share the labels cache with attribute numbers, so index 2
                        // and attribute number 2 get the same label. Node codes other than 2235
                        // and 2236 fall through with number 0.
                        number = numToHash[hash];
                    } else {
                        number = (int) ((Dalronia.Xml.Attributes.NumberAttribute) element.Attributes.Get(0x1D000A37)).Number;
                    }

                    break;
                case 2236:
                    number = (int) ((Dalronia.Xml.Attributes.NumberAttribute) node.Attributes.Get(0x1D000A37)).Number;
                    break;
            }

            // With no decorator, nothing is cached and the counter does not advance.
            if (this.decorator == null)
                return String.Empty;

            // Each new number takes the next counter value. For example, requesting 5 and then 2
            // gives 5 the string for 0 and 2 the string for 1. Repeat requests return the cached
            // string.
            if (!this.labels.ContainsKey(number))
                this.labels.Add(number, this.decorator.GetString(this.counter++));

            return this.labels[number];
        }
        private Dictionary<Int32, String> labels = new Dictionary<Int32, String>();

        /// <summary>
        /// Chooses the decorator from Style alone. The labels cache and the counter are not reset,
        /// so labels made before a style change keep their old text.
        /// </summary>
        public void UpdateSequence() {
            switch (this.Style) {
                case StringTable.None:
                case StringTable.Unspecified:
                    {
                        this.decorator = null;
                        return;
                    }

                case StringTable.Decimal:
                case StringTable.Plain:
                    {
                        // Every style passes -StartNumber + 1 as the first argument: start 1 gives
                        // 0, and start 3 gives -2.
                        this.decorator = new Dalronia.Publisher.Number.DecimalStyle(-this.StartNumber + 1, "", "");
                        return;
                    }
                case StringTable.UpperRoman:
                    {
                        this.decorator = new Dalronia.Publisher.Number.RomanStyle(-this.StartNumber + 1, "", "", true);
                        return;
                    }
                case StringTable.LowerRoman:
                    {
                        this.decorator = new Dalronia.Publisher.Number.RomanStyle(-this.StartNumber + 1, "", "", false);
                        return;
                    }
                case StringTable.LowerLetter:
                    {
                        this.decorator = new Dalronia.Publisher.Number.LetterStyle(-this.StartNumber + 1, "", "", "abcdefghijklmnopqrstuvwxyz");
                        return;
                    }
                case StringTable.UpperLetter:
                    {
                        this.decorator = new Dalronia.Publisher.Number.LetterStyle(-this.StartNumber + 1, "", "", "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
                        return;
                    }
                default:
                    {
                        this.decorator = null;
                        break;
                    }
            }
        }

        public void Load(DocumentElement2 node) {
            if (null == node)
                return;

            foreach (DocumentElement2 element in node.Children3) {
                // Children are recognised by name hash and each reads attribute 0x1D0016E0.
                // Unknown children are ignored, and a later child of the same kind overwrites an
                // earlier one.
                switch (element.Name.LocalNameHash) {
                    case 3680:
                        this.Style = (StringTable) element.Attributes[0x1D0016E0].Type;
                        break;
                    case 3694:
                        this.Scope = (FontSize) element.Attributes[0x1D0016E0].Type;
                        break;
                    case 3696:
                        this.number = (int) ((Dalronia.Xml.Attributes.NumberAttribute) element.Attributes[0x1D0016E0]).Number;
                        break;
                    case 4085:
                        this.position = (ColorMode) element.Attributes[0x1D0016E0].Type;
                        break;
                    default:
                        break;
                }
            }

            // Rebuilds the decorator so the loaded Style and start number take effect.
            this.UpdateSequence();
        }

        public ColorMode Position {
            get {
                return this.position;
            }
        }

        public int StartNumber {
            get {
                return this.number;
            }
        }
    }
}

/*
 * Reads formatting flags, a width and a color map from the direct children of one element,
 * choosing what to read by each child's local name code. Both node constructors run Load once. The
 * parameterless constructor, or a null root, keeps the defaults: flags false, border unknown
 * (null), width 720 and an empty color map. Width is stored in twentieths of a point and exposed
 * in points. Only IsBold and HasBorder can be changed after loading.
 */
namespace Dalronia.Publishing {
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    using System;
    using System.Collections.Generic;

    internal class ThemeSettings {
        private bool isBold;
        private bool isItalic;
        private bool isUnderlined;
        public DocumentElement2 Root;
        private bool? hasBorder = null;
        private Dictionary<string, string> colorMap = new Dictionary<string, string>();
        private double width = 720.0;

        public ThemeSettings(DocumentElement2 root) {
            this.Root = root;
            if (root != null) {
                this.Load(root);
            }
        }

        public ThemeSettings(IXmlNode node, CoreSchemaLoader schema) {
            // The cast requires the node to be a DocumentElement2, and unlike the other
            // constructor there is no null check before Load.
            this.Root = (DocumentElement2) node;
            this.Load(node);
        }

        public ThemeSettings() {
        }

        private void Load(IXmlNode node) {
            // Only direct children are read. A later child of the same kind overwrites the value
            // set by an earlier one.
            foreach (IXmlNode child in node.Children3) {
                switch (child.Name.LocalName.Code) {
                    case 0xd6b:
                        this.hasBorder = true;
                        break;
                    case 0x13c:
                        this.isBold = true;
                        break;
                    case 0x765:
                        // On/off child: the flag is true when the child has no value attribute or
                        // the value's Type is 4, and false for any other type. Underline below
                        // follows the same rule.
                        this.isItalic = (child.Attributes[0x1D016E0] == null) || (child.Attributes[0x1D016E0].Type == 4);
                        break;
                    case 0x59f:
                        this.width = ((NumberAttribute) child.Attributes[0x1D016E0]).Number;
                        // A width of zero or less falls back to 720, which is 36 points.
                        if (this.width <= 0.0) {
                            this.width = 720.0;
                        }
                        break;
                    case 0x976:
                        this.isUnderlined = (child.Attributes[0x1D016E0] == null) || (child.Attributes[0x1D016E0].Type == 4);
                        break;
                    case 0x37f:
                        this.ReadColorMap(child);
                        break;
                }
            }
        }

        /// <summary>
        /// Each attribute becomes one map entry from its local name to its value text, skipping
        /// null or empty names and values. A repeated key keeps the last value, including keys that
        /// become equal after the renaming below.
        /// </summary>
        private void ReadColorMap(IXmlNode element) {
            foreach (KeyValuePair<AttributeDefinition, IAttributeValue> pair in element.Attributes) {
                string key = pair.Key.LocalName.Name;
                string colorName = pair.Value.ToString();
                if (((key != null) && (colorName != null)) && (!(key == "") && !(colorName == ""))) {
                    // Long names are shortened on both sides. followedHyperlink becomes folHlink
                    // and hyperlink becomes hlink; keys t1 and t2 become tx1 and tx2; values
                    // dark1, dark2, light1 and light2 become dk1, dk2, lt1 and lt2. For example,
                    // bg1="light1" is stored as bg1 mapped to lt1.
                    if (key == "followedHyperlink") {
                        key = "folHlink";
                    }
                    if (key == "hyperlink") {
                        key = "hlink";
                    }
                    if (key == "t1") {
                        key = "tx1";
                    }
                    if (key == "t2") {
                        key = "tx2";
                    }
                    if ((colorName == "dark1") || (colorName == "dark2")) {
                        colorName = colorName.Replace("dark", "dk");
                    }
                    if ((colorName == "light1") || (colorName == "light2")) {
                        colorName = colorName.Replace("light", "lt");
                    }
                    if (colorName == "followedHyperlink") {
                        colorName = "folHlink";
                    }
                    if (colorName == "hyperlink") {
                        colorName = "hlink";
                    }
                    this.colorMap[key] = colorName;
                }
            }
        }

        public bool IsUnderlined {
            get {
                return this.isUnderlined;
            }
        }

        public bool IsBold {
            get {
                return this.isBold;
            }
            set {
                this.isBold = value;
            }
        }

        public bool IsItalic {
            get {
                return this.isItalic;
            }
        }

        /// <summary>
        /// Null means no border child was seen, since Load only ever sets this to true.
        /// </summary>
        public bool? HasBorder {
            get {
                return this.hasBorder;
            }
            set {
                this.hasBorder = value;
            }
        }

        /// <summary>
        /// Converts twentieths of a point to points, so the default 720 gives 36.
        /// </summary>
        public double WidthPoints {
            get {
                return (this.width / 20.0);
            }
        }

        public Dictionary<string, string> ColorMap {
            get {
                return this.colorMap;
            }
        }
    }
}

/*
 * Reads a few option values from the children of an XML element once, in the constructor, and
 * exposes them through properties; only VisibleFlag can be changed afterwards. Only children whose
 * name code is RegistryTag are searched. Inside them, matching grandchildren set EnabledFlag,
 * VisibleFlag and Length, and later matches overwrite earlier ones.
 */
using System;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Publishing
{
    internal class FrameStyleReader
    {
        private const int RegistryTag = 5441;
        private const int EnabledTag = 5950;
        private const int VisibleTag = 2533;
        private const int LengthTag = 2383;
        private const int ValueAttribute = 486545120;

        private IXmlNode atts;
        public int Length
        {
            get { return equationsSupport; }
        }
        public IXmlNode Element
        {
            get { return atts; }
        }
        public bool? EnabledFlag
        {
            get { return enableClipRtf; }
        }
        public bool? VisibleFlag
        {
            get { return clipRtfClearBoundaryLines; }
            set { clipRtfClearBoundaryLines = value; }
        }
        /// <summary>
        /// Stays null until a matching entry is read, so callers can tell an absent entry from
        /// false.
        /// </summary>
        private bool? enableClipRtf = null;
        private bool? clipRtfClearBoundaryLines = null;
        /// <summary>
        /// Length stays 1 when no entry is present.
        /// </summary>
        private int equationsSupport = 1;

        public FrameStyleReader(IXmlNode atts)
        {
            this.atts = atts;
            loadWRegistry();
        }

        private void loadWRegistry()
        {
            foreach (IXmlNode nd in atts.Children3)
            {
                switch (nd.Name.LocalName.Code)
                {
                case RegistryTag:
                    // The foreach casts each grandchild to DocumentElement2; any other node type
                    // throws InvalidCastException.
                    foreach (DocumentElement2 nd1 in nd.Children3)
                    {
                        switch (nd1.Name.LocalName.Code)
                        {
                        case EnabledTag:
                            // An entry without the value attribute, or with any value other than
                            // True, yields false rather than null.
                            enableClipRtf = new bool?(nd1.Attributes[ValueAttribute] != null
                                && nd1.Attributes[ValueAttribute].Type == Dalronia.Attributes.BooleanValue.True);
                            break;
                        case VisibleTag:
                            clipRtfClearBoundaryLines = new bool?(nd1.Attributes[ValueAttribute] != null
                                && nd1.Attributes[ValueAttribute].Type == Dalronia.Attributes.BooleanValue.True);
                            break;
                        case LengthTag:
                            // The cast truncates toward zero, and values below 1 are then raised
                            // to 1: 2.9 gives 2, and 0.5 gives 1.
                            equationsSupport = (int)nd1.GetLength(ValueAttribute);
                            if (equationsSupport < 1)
                                equationsSupport = 1;
                            break;
                        }
                    }
                    break;
                }
            }
        }
    }
}

/*
 * Holds one diagram node definition: per-index shape paths and connector renderers, built from two
 * maps of element pairs and keyed by an index read from each key element. It also carries mutable
 * state shared with ShapePath.Draw (guide values, adjust values, elements by name), plus a node
 * type, label and fill color that callers set.
 */
using System.Collections.Generic;
using System.Xml;
using Dalronia.Drawing.Colors;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import
{
    #region ShapeDefinition
    internal class ShapeDefinition
    {
        private DocumentElement2 _definition;
        private Dictionary<int, ShapePath> _variations;
        private Dictionary<int, ArrowRenderer> _indexedTextdefs;
        private string _nodeType;
        private string _presetName;
        private ColorValue _defaultColor;

        /// <summary>
        /// Each ShapePath.Draw replaces this with a new dictionary, so it holds only the guides of
        /// the most recent draw.
        /// </summary>
        public Dictionary<string, double> GuideValues = new Dictionary<string, double>();
        public Dictionary<string, double> AdjustValues = new Dictionary<string, double>();
        public Dictionary<string, DocumentElement2> ElementsByName = new Dictionary<string, DocumentElement2>();

        /// <summary>
        /// Each key element must have child 436211818, or the null that FindChild returns throws
        /// here. Keys whose index attribute is not a NumberAttribute are skipped, and a repeated
        /// index keeps the last pair.
        /// </summary>
        public ShapeDefinition(DocumentElement2 definition, Dictionary<DocumentElement2, DocumentElement2> variations, Dictionary<DocumentElement2, DocumentElement2> textdefs, ShapeConverter context)
        {
            _definition = definition;
            _variations = new Dictionary<int, ShapePath>();
            _indexedTextdefs = new Dictionary<int, ArrowRenderer>();

            foreach (DocumentElement2 vr in variations.Keys)
            {
                var ind = vr.FindChild(436211818).Attributes[4136] as Dalronia.Xml.Attributes.NumberAttribute;
                if (ind != null)
                {
                    // The number is truncated, so 2.7 becomes index 2.
                    int index = (int)ind.Number;
                    _variations[index] = new ShapePath(vr, variations[vr], this, index);
                }
            }

            foreach (DocumentElement2 vr in textdefs.Keys)
            {
                var ind = vr.FindChild(436211818).Attributes[4136] as Dalronia.Xml.Attributes.NumberAttribute;
                if (ind != null)
                {
                    int index = (int)ind.Number;
                    _indexedTextdefs[index] = new ArrowRenderer(vr, textdefs[vr], this, index);
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an index with no path. PathCount counts entries, not the
        /// highest index, so indices can have gaps.
        /// </summary>
        public ShapePath GetPath(int index)
        {
            return _variations[index];
        }

        /// <summary>
        /// Throws KeyNotFoundException for an index with no connector.
        /// </summary>
        public ArrowRenderer GetConnector(int index)
        {
            return _indexedTextdefs[index];
        }

        public int PathCount
        {
            get
            {
                return _variations.Count;
            }
        }

        public int ConnectorCount
        {
            get
            {
                return _indexedTextdefs.Count;
            }        
        }

        public string NodeType
        {
            get
            {
                return _nodeType;
            }
            set
            {
                _nodeType = value;
            }
        }

        public string Label
        {
            get
            {
                return _presetName;
            }
            set
            {
                _presetName = value;
            }
        }

        public ColorValue FillColor
        {
            get
            {
                return _defaultColor;
            }
            set
            {
                _defaultColor = value;
            }
        }
    }
    #endregion
}

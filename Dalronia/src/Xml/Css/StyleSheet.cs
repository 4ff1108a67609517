using System.Collections.Generic;
using System.Linq;

namespace Dalronia.Xml.Css
{
    /// <summary>
    /// Holds an ordered list of selector rules plus a separate list of page nodes.
    /// </summary>
    internal class StyleSheet
    {
        #region Поля и свойства

        private List<SelectorEntry> _properties;
        private List<PageNode> _pages;

        public StyleSheet()
        {
            _properties = new List<SelectorEntry>();
            _pages = new List<PageNode>();
        }

        public void AddRule(SelectorEntry rule)
        {
            // Stamps each rule with its insertion index, so the third rule added gets Position 2;
            // the number stays with the rule after sorting or removal.
            rule.Position = _properties.Count;
            _properties.Add(rule);
        }
        public void AddPage(PageNode page)
        {
            _pages.Add(page);
        }
        /// <summary>
        /// The new lists hold the same elements as this sheet's lists, but adding or removing on
        /// one sheet leaves the other's lists unchanged.
        /// </summary>
        public StyleSheet Clone()
        {
            var r = new StyleSheet
            {
                _properties = new List<SelectorEntry>(_properties),
                _pages = new List<PageNode>(_pages)
            };
            return r;
        }

        public void SetMedia(PrintFlags media)
        {
            foreach (var i in _properties)
            {
                i.Selector.Media = media;
            }
        }

        /// <summary>
        /// Only the rules are removed; the page list is kept.
        /// </summary>
        public void Clear()
        {
            _properties.Clear();
        }

        /// <summary>
        /// Ordering comes from SelectorEntry's own default comparison.
        /// </summary>
        public void SortRules()
        {
            _properties.Sort();
        }

        public int Count
        {
            get { return _properties.Count; }
        }

        public SelectorEntry this[int i]
        {
            get { return _properties[i]; }
        }

		public List<PageNode> Pages
		{
			get { return _pages; }
		}

		public int RuleCount
        {
            get { return _properties.Count; }
        }

        /// <summary>
        /// Remaining rules keep their old Position values; nothing is renumbered.
        /// </summary>
        internal void RemoveRange(int i, int count)
        {
            _properties.RemoveRange(i, count);
        }

        #endregion

        #region Методы

        public void Write(System.IO.StreamWriter stream)
        {
            foreach (var j in _properties)
            {
                // Rules whose media is anything other than All get wrapped in an @media block, and
                // their lines are indented one extra tab.
                bool media = (j.Selector.Media != PrintFlags.All);
                if (media)
                    stream.WriteLine("@media " + j.Selector.Media + " {");

                string tab = media ? "\t" : "";
                stream.WriteLine(tab + j.Selector + " [" + j.Position + "] {");
                foreach (var k in j.AfterSet)
                {
                    // AfterSet entries are written as plain declarations and are not null-checked,
                    // unlike BeforeSet below.
                    stream.WriteLine("\t{0}{1}: {2};", tab, k.Key, k.Value);
                }
                if (j.BeforeSet != null)
                    foreach (var a in j.BeforeSet)
                    {
                        // BeforeSet entries come after AfterSet and are marked !important.
                        stream.WriteLine("\t{0}{1}: {2} !important;", tab, a.Key, a.Value);
                    }

                stream.WriteLine(tab + "}");

                if (media)
                    stream.WriteLine("}");
            }
        }

        #endregion
    }
}

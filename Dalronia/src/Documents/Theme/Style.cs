/*
 * Style keeps its own table of values keyed by integer id, plus links to a parent, a base, a
 * scope, a template and child styles. Resolve flattens these links into an ordered lookup list
 * (chain) and a wider unfiltered list (fullChain), and resolves each linked style on the way. Get,
 * ContainsKey and TryGetLevel call Resolve on first use and then walk chain from front to back.
 * Bit masks stored as values in the chain make numbered level styles eligible to answer a lookup.
 * Document-kind styles are moved to the end of chain. CascadedStyle changes Get so that direct
 * values in the whole chain are checked before any level style.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dalronia.Drawing.Colors;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;
using Dalronia.Packaging;

namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// A style whose lookups fall back through linked styles; chain is rebuilt only when Resolve
    /// runs, so changing a link after resolution has no effect on lookups until Resolve is called
    /// again.
    /// </summary>
    internal class Style : IComparable<Style>, ICloneable<Style>, ICloneable
    {
        #region integrity 
        internal Package Source;
        #endregion

        #region attr_change
        internal bool IsFrozen;
        #endregion

        #region Fields
        internal DocumentElement2 Node;
        /// <summary>
        /// These four links are the ones Resolve follows; template never enters chain and only
        /// supplies values that are merged into this style's own table.
        /// </summary>
        private Style scope, template, parent, baseStyle;
        private bool isLocked;
        /// <summary>
        /// Null until Resolve runs; after that it starts with this style and has no duplicates.
        /// </summary>
        protected List<Style> chain;
        private List<Style> children;
        /// <summary>
        /// Maps a level number to a style; the mask tests use bit (12 - level), so levels 1 to 12
        /// map to bits 11 down to 0, and level 3, for example, maps to bit 9 (512).
        /// </summary>
        private Dictionary<int, Style> levels;
        /// <summary>
        /// Set at the start of Resolve and never cleared in this class, so Get, ContainsKey and
        /// TryGetLevel resolve lazily only once.
        /// </summary>
        protected bool isResolved;
        protected SectionKind type;
        public bool StopsCascade;
        #endregion

        #region Properties

        public bool IsResolved
        {
            get { return isResolved; }
        }
        public List<Style> Children
        {
            get { return children; }
        }
        public virtual List<Style> Chain
        {
            get { return chain; }
        }
        public virtual bool IsLocked
        {
            get
            {
                return isLocked;
            }
            set
            {
                isLocked = value;
            }
        }
        /// <summary>
        /// The dictionary is created with capacity 13 on its first read, so callers that go through
        /// this property never receive null.
        /// </summary>
        public Dictionary<int, Style> Levels
        {
            get
            {
                if (levels == null)
                    levels = new Dictionary<int, Style>(13);
                return levels;
            }
            set { levels = value; }
        }
        public virtual Style Base
        {
            get
            {
                return baseStyle;
            }
            set
            {
                baseStyle = value;
            }
        }
        public virtual Style Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        public virtual SectionKind Type
        {
            get
            {
                return this.type;
            }
            set 
            {
                this.type = value;
            }
        }
        #endregion
        /// <summary>
        /// スタイル  keyの値にキーが含まれるか
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns>値が含まれる場合はtrue</returns>
        public virtual bool ContainsKey<T>(Key<T> key)
        {
            // Resolve fills chain, which the loops below iterate.
            if (!isResolved)
                Resolve();
            // A fixed key is answered only from this style's own table, never from the chain.
            if (key.IsFixed)
            {
                if (Values.ContainsKey(key.Id))
                    return true;
                return false;
            }
            object value;
            // With the default 255, only bits 0 to 7 are set, so only levels 5 to 12 can pass the
            // test below. The loop does not break, so the last chain style that has a specificity
            // mask decides.
            int serial = 255;
            foreach (Style style in chain)
            {
                object specificityValue;
                if (style.Values.TryGetValue(Keys.SpecificityMask.Id, out specificityValue))
                    serial = (int)specificityValue;
            }
            // For each chain style, a direct value answers first; otherwise its include mask or
            // classes mask makes the levels of every chain style eligible.
            foreach (Style style in chain)
            {
                if (style.Values.ContainsKey(key.Id))
                    return true;
                if (style.Values.TryGetValue(Keys.IncludeMask.Id, out value))
                {
                    int css1 = (int)value;
                    foreach (Style style2 in chain)
                        foreach (KeyValuePair<int, Style> pair in style2.Levels)
                        {
                            // A level passes only if bit (12 - level) is set in both the mask and
                            // serial; for example, mask 512 and serial 255 block level 3, because
                            // bit 9 is not in 255.
                            if ((css1 & serial & (1 << (12 - pair.Key))) == 1 << (12 - pair.Key))
                            {
                                T val;
                                if (style2.TryGetLevel(key, pair.Key, out val))
                                    return true;
                            }
                        }
                }
                if (style.Values.TryGetValue(Keys.Classes.Id, out value))
                {
                    int css2 = (int)value;
                    foreach (Style style2 in chain)
                        foreach (KeyValuePair<int, Style> pair in style2.Levels)
                        {
                            if ((css2 & serial & (1 << (12 - pair.Key))) == 1 << (12 - pair.Key))
                            {
                                T val;
                                if (style2.TryGetLevel(key, pair.Key, out val))
                                    return true;
                            }
                        }
                }
            }
            return false;
        }
        /// <summary>
        /// スタイルに直接セットします
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public virtual void Set<T>(Key<T> key, T value)
        {
            // The value goes only into this style's own table; styles that inherit from this one
            // see it through their chain.
            this.Values.Set(key.Id, value);
        }
        /// <summary>
        /// Holds this style's own values by key id, together with the mask entries (IncludeMask,
        /// SpecificityMask, Classes) that lookups read.
        /// </summary>
        protected internal Dalronia.Collections.IntDictionary<object> Values = new Dalronia.Collections.IntDictionary<object>();
        public Style()
        {
            Values = new IntDictionary<object>();
            children = new List<Style>();
        }

        /// <summary>
        /// Throws InvalidCastException if the node is not a DocumentElement2; a null node passes
        /// and leaves Node null.
        /// </summary>
        public Style(IXmlNode node)
            : this()
        {
            this.Node = (DocumentElement2)node;
        }

        /// <summary>
        /// Accepts candidates whose kind has a numeric value at least this style's kind, so
        /// inherited styles of a lower kind reach fullChain but not chain.
        /// </summary>
        private bool IsAcceptedKind(Style stl)
        {
            if ((int)stl.type >= (int)this.type)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 呼びだし要素
        /// </summary>
        public virtual DocumentElement2 Element
        {
            get
            {
                return Node;
            }
            set
            {
                Node = value;
            }
        }

        public virtual Style Scope
        {
            get
            {
                return scope;
            }
            set
            {
                scope = value;
            }
        }

        /// <summary>
        /// default style
        /// </summary>
        public virtual Style Template
        {
            get
            {
                return template;
            }
            set
            {
                template = value;
            }
        }

        // <summary>
        // ハッシュテーブルを構築する．このメソッドは，解決を行う前に呼び出さなければならない．
        // </summary>
        public virtual void Resolve()
        {
            // Both lists are rebuilt on every call: chain is the filtered lookup order, and
            // fullChain is the unfiltered list that styles inheriting from this one copy.
            chain = new List<Style>();
            fullChain = new List<Style>();
            isResolved = true;
            chain.Add(this);
            fullChain.Add(this);
            // Parent and then Base are added right after this style, before anything they inherit,
            // so direct links outrank their own ancestors.
            if (parent != null)
            {
                parent.Resolve();
                chain.Add(parent);
                fullChain.Add(parent);
            }
            if (Base != null)
            {
                Base.Resolve();
                if (!chain.Contains(Base))
                    chain.Add(Base);
                if (!fullChain.Contains(Base))
                    fullChain.Add(Base);
            }
            // Skipped when scope is already in chain, for example when it is also the parent or
            // the base.
            if (scope != null && !chain.Contains(scope))
            {
                scope.Resolve();
                // Inherited entries are filtered by kind into chain and copied unfiltered into
                // fullChain; duplicates can appear here and are removed in the reordering below.
                foreach (Style candidate in scope.fullChain)
                    if (IsAcceptedKind(candidate))
                        chain.Add(candidate);

                foreach (Style style in scope.fullChain)
                    fullChain.Add(style);
            }
            if (parent != null)
            {
                foreach (Style candidate in parent.fullChain)
                    if (IsAcceptedKind(candidate))
                        chain.Add(candidate);

                foreach (Style style in parent.fullChain)
                    fullChain.Add(style);
            }
            if (baseStyle != null)
            {
                foreach (Style candidate in baseStyle.fullChain)
                    if (IsAcceptedKind(candidate))
                        chain.Add(candidate);

                foreach (Style style in baseStyle.fullChain)
                    fullChain.Add(style);
            }

            // The parent element's style is also inherited, except for nodes whose local name code
            // is one of the four listed.
            if (Node != null && 
                Node.Name.LocalName.Code != 1626 && 
                Node.Name.LocalName.Code != 5683 && 
                Node.Name.LocalName.Code != 2465 &&
                Node.Name.LocalName.Code != 2296 &&
                Node.Parent != null)
            {
                ((DocumentElement2)Node.Parent).ElementStyle.Resolve();
                foreach (Style candidate in ((DocumentElement2)Node.Parent).ElementStyle.fullChain)
                    if (IsAcceptedKind(candidate))
                        chain.Add(candidate);

                foreach (Style style in ((DocumentElement2)Node.Parent).ElementStyle.fullChain)
                    fullChain.Add(style);
            }
            // Children are added to chain only, after all inherited entries, and never to
            // fullChain, so styles that inherit from this one do not see them.
            foreach (Style child in children)
            {
                if (!chain.Contains(child))
                {
                    if (!child.isResolved)
                        child.Resolve();
                    chain.Add(child);
                }
            }
            // The template's values are merged into this style's own table by AddIfAbsent, which
            // makes them answer at this style's position in the chain.
            if (template != null)
            {
                template.Resolve();
                foreach (KeyValuePair<int, object> pair in template.Values)
                    Values.AddIfAbsent(pair.Key, pair.Value);
            }
            #region 優先順位の並び替え

            // The two lists split chain into non-Document styles (mise) and Document styles
            // (saigo), and Contains keeps only the first occurrence of each; for example, [this,
            // P, D, P] with D of Document kind becomes [this, P, D].
            List<Style> mise = new List<Style>();
            List<Style> saigo = new List<Style>();
            foreach (Style s in this.Chain)
            {
                // Locked styles of the scope's kind are dropped unless they are the scope or this
                // style, so a sibling locked style cannot leak in.
                if (this.Scope != null && s.IsLocked && s.Type == this.Scope.Type && !object.ReferenceEquals(this.Scope, s) && !object.ReferenceEquals(this, s))
                    continue;
                if (s.Type == SectionKind.Document)
                {
                    if (!saigo.Contains(s))
                        saigo.Add(s);
                }
                else
                {
                    if (!mise.Contains(s))
                        mise.Add(s);
                }
            }
            // Clearing and refilling keeps the same list object, with every Document style placed
            // after every other style.
            this.chain.Clear();
            foreach (Style s in mise)
                this.chain.Add(s);
            foreach (Style s in saigo)
                this.chain.Add(s);
            #endregion
        }

        /// <summary>
        /// Builds "# " plus the node's local name, followed by the Title and Caption values when
        /// present, with no separator between them.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            {
                if (this.Node != null)
                    builder.Append("# " + this.Node.Name.LocalName.Name + " ");
                object value;

                if (this.Values.TryGetValue(Keys.Title.Id, out value))
                {
                    builder.Append(value);
                }
                object caption;

                if (this.Values.TryGetValue(Keys.Caption.Id, out caption))
                {
                    builder.Append(caption);
                }
            }
            return builder.ToString();
        }

        // <summary>
        // ハッシュテーブルからキーvalueを取り出す．
        // 存在しない場合は，dfからvalueを取り出す
        // </summary>
        public virtual T Get<T>(Key<T> key)
        {
            if (!isResolved)
                this.Resolve();

            bool? elementMatch = null;

            // These key types compute their own result from this style and skip the chain walk
            // below.
            if ((key is ToggleKey) || (key is MergedListKey))
            {
                return key.Get(this);
            }
            object val;
            if (key.IsFixed)
            {
                if (Values.TryGetValue(key.Id, out val))
                    return (T)val;
                return key.DefaultValue;
            }
            // css2 takes the include mask of the last chain style that has one, but only up to the
            // first element whose name hash is 5407; after that element maskLocked stops further
            // updates. serial again takes the last specificity mask found.
            int css1 = 0;
            int serial = 255;
            int css2 = 0;
            bool maskLocked = false;
            object value;

            foreach (Style candidate in chain)
            {
                if (candidate.Element != null && candidate.Element.Name.LocalNameHash == 5407)
                    maskLocked = true;
                if (!maskLocked && candidate.Values.TryGetValue(Keys.IncludeMask.Id, out value))
                    css2 = (int)value;
                if (candidate.Values.TryGetValue(Keys.SpecificityMask.Id, out value))
                    serial = (int)value;
            }

            {
                int all = css1 | css2;
                // For each candidate, its eligible levels are checked before its own value, so a
                // level style of an earlier candidate beats direct values of later ones.
                foreach (Style candidate in chain)
                {
                    if (all != 0)
                        foreach (KeyValuePair<int, Style> pair in candidate.Levels)
                        {
                            if ((all & serial & (1 << (12 - pair.Key))) == 1 << (12 - pair.Key))
                            {
                                T levelValue;
                                if (candidate.TryGetLevel(key, pair.Key, out levelValue))
                                    return levelValue;
                            }
                        }
                    // For a key bound to an element code, the first matching node sets
                    // elementMatch to true and any later match sets it to false. For chain [A, B,
                    // C] where B and C match, A and B can answer, but if B has no value, direct
                    // values from C onward are ignored, while levels are still consulted.
                    if ((key.ElementCode != 0) && (candidate.Node != null) && ((candidate.Node.Name.LocalNameHash) == key.ElementCode))
                    {
                        if (!elementMatch.HasValue)
                            elementMatch = true;
                        else
                            elementMatch = false;
                    }

                    if (candidate.Values.TryGetValue(key.Id, out val))
                    {
                        if (!elementMatch.HasValue || (bool)elementMatch)
                            return (T)val;
                    }
                }
                // Reached when no level and no allowed direct value was found in any chain style.
                return key.DefaultValue;
            }
        }

        /// <summary>
        /// Reads only the level style's own table, not that style's chain, and returns default(T)
        /// with false when the level or the key is missing.
        /// </summary>
        public bool TryGetLevel<T>(Key<T> key, int level, out T value)
        {
            if (!isResolved)
                Resolve();
            object temp;
            if (levels.ContainsKey(level) && levels[level].Values.TryGetValue(key.Id, out temp))
            {
                value = (T)temp;
                return true;
            }
            value = default(T);
            return false;
        }

        /// <returns>２つのスタイルの内容が同じならtrue</returns>
        public bool HasSameBounds(Style other)
        {
            // Margins and offsets come through Get, so inherited values count; if either style has
            // no margins, the result is false.
            EdgeStyles rect1 = Get<EdgeStyles>(Keys.Margins);
            EdgeStyles rect2 = other.Get<EdgeStyles>(Keys.Margins);
            if (rect2 == null || rect1 == null)
                return false;
            return rect1.Left == rect2.Left && rect1.Right == rect2.Right && rect1.Top == rect2.Top && rect1.Bottom == rect2.Bottom && Get<double>(Keys.OffsetX) == other.Get<double>(Keys.OffsetX) && Get<double>(Keys.OffsetY) == other.Get<double>(Keys.OffsetY);
        }
        /// <summary>
        /// 帯の大きさが同じか
        /// </summary>
        /// <param name="other"></param>
        /// <returns>２つのスタイルの内容が同じならtrue</returns>
        public bool HasSameFrame(Style other)
        {
            // Compares only the four border edges, resolved through Get; if either side is null,
            // the result is false.
            EdgeStyles rect1 = Get<EdgeStyles>(Keys.Borders);
            EdgeStyles rect2 = other.Get<EdgeStyles>(Keys.Borders);
            if (rect2 == null || rect1 == null)
                return false;
            return rect1.Left == rect2.Left && rect1.Right == rect2.Right && rect1.Top == rect2.Top && rect1.Bottom == rect2.Bottom;
        }
        /// <summary>
        /// Only separates Document kind from the rest: Document styles sort after all others, and
        /// any two non-Document styles compare equal.
        /// </summary>
        public int CompareTo(Style other)
        {
            if (this.Type == SectionKind.Document)
                return other.Type == SectionKind.Document ? 0 : 1;
            if (other.Type == SectionKind.Document)
                return -1;
            return 0;
        }

        /// <summary>
        /// The clone gets the same node, this style's own entries and Base; the parent, scope,
        /// template, children, levels and lock flag are not set on it, and it starts unresolved.
        /// </summary>
        public Style Clone()
        {
            Style stl = new Style((IXmlNode) this.Node);
            foreach (KeyValuePair<int, object> kvp in this.Values)
            {
                stl.Values.Add(kvp.Key, kvp.Value);
            }
            stl.Base = this.Base;
            return stl;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// The unfiltered counterpart of chain, read by Resolve of styles that link to this one; it
        /// is null until Resolve runs.
        /// </summary>
        private List<Style> fullChain;
    }

    /// <summary>
    /// Get here walks the chain twice: first for direct values, then for level styles selected by
    /// masks.
    /// </summary>
    internal class CascadedStyle : Style
    {
        public override T Get<T>(Key<T> key)
        {
            if (!isResolved)
                this.Resolve();

            bool? elementMatch = null;

            if ((key is ToggleKey) || (key is MergedListKey))
            {
                return key.Get(this);
            }
            object val;
            if (key.IsFixed)
            {
                if (Values.TryGetValue(key.Id, out val))
                    return (T)val;
                return key.DefaultValue;
            }
            // First pass: direct values under the same element-code rule as the base Get.
            foreach (Style candidate in chain)
            {
                if ((key.ElementCode != 0) && (candidate.Node != null) && ((candidate.Node.Name.LocalNameHash) == key.ElementCode))
                {
                    if (!elementMatch.HasValue)
                        elementMatch = true;
                    else
                        elementMatch = false;
                }

                if (candidate.Values.TryGetValue(key.Id, out val))
                {
                    if (!elementMatch.HasValue || (bool)elementMatch)
                        return (T)val;
                }
            }


            object val2;
            // Second pass, reached only when no direct value answered: each chain style's include
            // or classes mask makes levels of every chain style eligible.
            foreach (Style candidate in chain)
            {
                if (candidate.Values.TryGetValue(Keys.IncludeMask.Id, out val2))
                {
                    int css1 = (int)val2;
                    // Unlike the base Get, the first specificity mask found in chain decides,
                    // because of the break.
                    int serial = 255;
                    foreach (Style stl in chain)
                    {
                        if (stl.Values.TryGetValue(Keys.SpecificityMask.Id, out val2))
                        {
                            serial = (int)val2;
                            break;
                        }
                    }

                    foreach (Style levelStyle in chain)
                    {
                        // Levels 1 to 12 are tested against the mask bits in ascending order;
                        // level 13 is then checked with no mask test at all.
                        for (int i = 1; i <= 12; i++)
                        {
                            if ((css1 & serial & (1 << (12 - i))) == 1 << (12 - i) && levelStyle.Levels.ContainsKey(i))
                            {
                                T value;
                                if (levelStyle.TryGetLevel(key, i, out value))
                                    return value;
                            }
                        }
                        if (levelStyle.Levels.ContainsKey(13))
                        {
                            T value;
                            if (levelStyle.TryGetLevel(key, 13, out value))
                                return value;
                        }
                    }
                }

                if (candidate.Values.TryGetValue(Keys.Classes.Id, out val2))
                {
                    int css1 = (int)val2;
                    // With the default 240, only bits 4 to 7 are set, so only levels 5 to 8 can
                    // pass for the classes mask.
                    int serial = 240;
                    foreach (Style stl in chain)
                    {
                        if (stl.Values.TryGetValue(Keys.SpecificityMask.Id, out val2))
                        {
                            serial = (int)val2;
                            break;
                        }
                    }

                    foreach (Style levelStyle in chain)
                    {
                        for (int i = 1; i <= 12; i++)
                        {
                            if ((css1 & serial & (1 << (12 - i))) == 1 << (12 - i) && levelStyle.Levels.ContainsKey(i))
                            {
                                T value;
                                if (levelStyle.TryGetLevel(key, i, out value))
                                    return value;
                            }
                        }
                        if (levelStyle.Levels.ContainsKey(13))
                        {
                            T value;
                            if (levelStyle.TryGetLevel(key, 13, out value))
                                return value;
                        }
                    }
                }
            }
            // Reached when neither pass found a value.
            return key.DefaultValue;
        }

        /// <summary>
        /// The node goes through the base constructor, so the DocumentElement2 cast there applies.
        /// </summary>
        public CascadedStyle(DocumentElement2 node) : base(node) { }
    }
}

/*
 * Builds an in-memory model of list numbering from a parsed XML tree. ReadNumbering walks the
 * top-level children and sends each element, by its local-name code, to a reader that fills an
 * AbstractNumbering, a NumberingInstance or the RawElements table. Each level element becomes a
 * NumberingLevel: its start, format, text, alignment, suffix and styles are read in one pass, then
 * its style is resolved and a number formatter is built. An instance looks up its parent abstract
 * numbering at the moment the instance is read, so abstract definitions must come before the
 * instances that use them in the child order. The instance then serves any level it does not
 * define from that parent.
 */
using System;
using System.Collections.Generic;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// Reads lists
    /// </summary>
    internal class NumberingReader
    {
        #region Fields

        /// <summary>
        /// The style reader that owns this reader. setLevel hands it level style and run-property
        /// elements to fill in, and its Report supplies logger.
        /// </summary>
        private StyleReader toObject;
        /// <summary>
        /// Instances keyed by the id read from each instance element. A later element with the same
        /// id replaces the earlier one.
        /// </summary>
        private Dictionary<int, NumberingInstance> instances;
        /// <summary>
        /// Abstract numberings keyed by id. They are consulted only when an instance is read, so at
        /// that point the table holds just the definitions already seen.
        /// </summary>
        private Dictionary<int, AbstractNumbering> abstractNumberings;
        /// <summary>
        /// Maps an id read from each element with code 3689 to the child node FindChild returns for
        /// it. The node is stored as found, without further parsing.
        /// </summary>
        private Dictionary<int, IXmlNode> rawElements;
        private CoreSchemaLoader logger;
        #endregion
        #region Properties

        /// <summary>
        /// Exposes the live table. Replacing it through the setter changes nothing for
        /// ReadNumberingInstance, which writes through the field.
        /// </summary>
        public Dictionary<int, NumberingInstance> Instances
        {

            get { return instances; }
            set { instances = value; }
        }

        /// <summary>
        /// ReadNumbering writes through this property, so replacing the dictionary redirects later
        /// writes to the new one.
        /// </summary>
        public Dictionary<int, IXmlNode> RawElements
        {
            get { return rawElements; }
            set { rawElements = value; }
        }
        #endregion

        /// <summary>
        /// All three tables start empty. toObject must not be null, because its Report is read
        /// here.
        /// </summary>
        public NumberingReader(StyleReader toObject)
        {
            this.toObject = toObject;
            instances = new Dictionary<int, NumberingInstance>();
            abstractNumberings = new Dictionary<int, AbstractNumbering>();
            rawElements = new Dictionary<int, IXmlNode>();
            logger = toObject.Report;
        }

        /// <summary>
        /// Dispatches each child of nodeLists by its local-name code and skips children with any
        /// other code. Results accumulate across calls, since the tables are never cleared.
        /// </summary>
        public void ReadNumbering(IXmlNode nodeLists)
        {
            // The foreach casts each child to DocumentElement2, so a child of another node type
            // throws InvalidCastException.
            foreach (DocumentElement2 node in nodeLists.Children3)
            {
                switch (node.Name.LocalName.Code)
                {
                    case 12:
                        ReadAbstractNumbering(node);
                        break;
                    case 3659:
                        ReadNumberingInstance(node);
                        break;
                    case 3689:
                        // The id comes from the element's own attribute, and a repeated id
                        // overwrites the stored node.
                        RawElements[(int)node.GetLength(486542954)] = (IXmlNode)node.FindChild(486543289);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one NumberingInstance and stores it under the id read from nodeList. Levels
        /// defined inside it go through setLevel. setLevel assigns through the indexer, which
        /// resolves to the NumberingInstance override, so the level lands in the instance's own
        /// levels and not in the inherited table.
        /// </summary>
        void ReadNumberingInstance(IXmlNode nodeList)
        {
            NumberingInstance list = new NumberingInstance();
            int id = (int)((DocumentElement2)nodeList).GetLength(486542948);

            foreach (DocumentElement2 child in nodeList.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 13: // resourceName
                        int nResourceId = (int)child.GetLength(486545120);
                        // The parent is resolved now, not later. If the referenced abstract
                        // numbering has not been read yet, Parent stays null and only ParentId
                        // keeps the reference. Lookups on this instance that miss its own levels
                        // then return null.
                        list.Parent = abstractNumberings.ContainsKey(nResourceId) ? abstractNumberings[nResourceId] : null;
                        list.ParentId = nResourceId;
                        break;
                    case 3203: //  MultiLevels
                        // Only the first child of this element is read as a level. Further
                        // children are ignored, and an empty element adds nothing.
                        if (child.Children3.Count > 0)
                        {
                            setLevel(child.Children3[0], list);
                        }
                        break;
                    case 3192: // level
                        setLevel(child, list);
                        break;
                }
            }

            // The instance is stored only after all its children are read, so Instances never
            // holds a partly read instance.
            instances[id] = list;
        }

        /// <summary>
        /// Reads the level children of an abstract numbering into a new AbstractNumbering and files
        /// it under its id, replacing any earlier one with that id. Child kinds other than level
        /// are ignored.
        /// </summary>
        void ReadAbstractNumbering(IXmlNode node)
        {
            AbstractNumbering resource = new AbstractNumbering();

            int id = (int)((DocumentElement2)node).GetLength(486539277);

            foreach (IXmlNode child in node.Children3)
            {
                int nodeCode = child.Name.LocalName.Code;
                switch (nodeCode)
                {

                    case 3192: // level
                        setLevel(child, resource);
                        break;
                }
            }
            abstractNumberings[id] = resource;
        }

        /// <summary>
        /// Reads one level element into a NumberingLevel and stores it in resource under the level
        /// number from the element's attribute. Each recognised child sets one property. A later
        /// child of the same kind overwrites an earlier one, and unrecognised children leave the
        /// defaults from the NumberingLevel constructor. The order of the final steps matters: the
        /// start value is corrected before CreateFormatter reads it, and the style is resolved only
        /// after all style children have been applied.
        /// </summary>
        private void setLevel(IXmlNode node, AbstractNumbering resource)
        {
            NumberingLevel level = new NumberingLevel();
            // The level number becomes both the key in resource and the level's NumberId.
            int nLevel = (int)((DocumentElement2)node).GetLength(486541910);

            foreach (DocumentElement2 child in node.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 5089: // start
                        level.StartValue = (int)child.GetLength(486545120);
                        break;
                    case 3680: //numFmt
                        level.Format = ReadFormat(child);
                        break;
                    case 3206: //lstInstText
                        // When both attributes are present, the second assignment wins, so the
                        // empty text stands only when the value attribute is missing. With neither
                        // attribute, LevelText stays null.
                        if (child.Attributes[486542917] != null && child.Attributes[486542917].Type == 4) level.LevelText = "";
                        if (child.Attributes[486545120] != null) level.LevelText = ((StringAttribute)child.Attributes[486545120]).Value;

                        break;
                    case 3202: // lstJustify
                        // The identifier attribute's Type is cast straight to CellAlign. A code
                        // with no matching named member is still stored, and Justification then
                        // reports it as Left.
                        level.Alignment = (CellAlign)((IdentifierAttribute)child.Attributes[486545120]).Type;

                        break;
                    case 4211:
                        level.Prefix = ((StringAttribute)child.Attributes[486545120]).Value;
                        break;
                    case 4095: // style
                        // The level's existing Style objects are passed for the style reader to
                        // fill; they are not replaced here.
                        toObject.ReadTextStyle(child, null, level.Style);
                        break;
                    case 4510:
                        toObject.ReadRunProperties(child, level.RunStyle);
                        break;
                    case 3204:
                        // When no restart child is present, the value stays at the field default
                        // of -1.
                        level.LevelRestart = (int)child.GetLength(486545120);
                        break;
                    case 5242: //       Значение интервала между символом и текстом
                        // Defaults to PageKind.Even (the tab suffix, code 2) when the element is absent.
                        level.Suffix = (PageKind)child.Attributes[486545120].Type;
                        break;
                }
            }


            // для римских цифр меняем старт 0 на 1
            if (level.Format == StringTable.UpperRoman || level.Format == StringTable.LowerRoman)
            {
                // Example: an upperRoman level with no start child keeps StartValue 0 until this
                // line raises it to 1. CreateFormatter then receives 0 instead of -1.
                if (level.StartValue == 0) level.StartValue = 1;
            }
            level.NumberId = nLevel;

            // Resolve runs once all style children have been applied. The run style is not
            // resolved here.
            level.Style.Resolve();
            level.CreateFormatter();
            // A repeated level number replaces the earlier level. For an instance, this writes
            // into its own levels through the overridden indexer.
            resource[nLevel] = level;
        }

        /// <summary>
        /// Maps a format element to a StringTable. An attribute whose Type is not -1 is cast
        /// directly; otherwise the attribute is read as a number and mapped through the switch. A
        /// missing attribute gives code 0 and so Decimal, as do 5, 6 and any code not listed.
        /// </summary>
        private StringTable ReadFormat(DocumentElement2 node)
        {

            if (node.Attributes[486545120] != null && node.Attributes[486545120].Type != -1)
            {
                return (StringTable)node.Attributes[486545120].Type;
            }
            var formatCode = node.Attributes[486545120] == null ? 0 : (int)((NumberAttribute)node.Attributes[486545120]).Number;
            switch (formatCode)
            {
                case 1: return StringTable.UpperRoman; //upperRoman
                case 2: return StringTable.LowerRoman; //lowerRoman
                case 3: return StringTable.UpperLetter; //upperLetter
                case 4: return StringTable.LowerLetter; //lowerLetter

                case 7: return StringTable.OrdinalText; //ordinalText

                default: return StringTable.Decimal; // decimal
            }

        }
    }

    /// <summary>
    /// Numbering level
    /// </summary>
    internal class NumberingLevel
    {

        /// <summary>
        /// With these defaults, a level is decimal, starts at 0 and has null text until the reader
        /// sets them.
        /// </summary>
        private int startValue = 0;
        private StringTable format = StringTable.Decimal;
        private string levelText = null;
        private CellAlign alignment;
        private Style style;
        private Style runStyle;
        private string prefix;
        private int numberId;
        /// <summary>
        /// Built by CreateFormatter from format and startValue. It is null for formats without a
        /// formatter, so callers must check it.
        /// </summary>
        private Dalronia.Publisher.Number.NumberStyle formatter;
        public PageKind Suffix
        {
            get
            {
                return this.suffix;
            }
            set
            {
                this.suffix = value;
            }
        }
        /// <summary>
        /// Kept unless a suffix child is read for the level.
        /// </summary>
        private PageKind suffix = PageKind.Even;

        public int LevelRestart
        {
            get
            {
                return this.levelRestart;
            }
            set
            {
                this.levelRestart = value;
            }
        }
        /// <summary>
        /// Stays -1 when no restart value was read.
        /// </summary>
        private int levelRestart = -1;

        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        /// <summary>
        /// The id of the level's picture bullet among NumberingReader.RawElements; -1 for none.
        /// </summary>
        public int PictureBulletId { get; set; } = -1;

        /// <summary>
        /// Each level gets its own pair of Style objects, so filling one level's styles does not
        /// touch another's. The paragraph style ends with type Numbering and the run style with
        /// type Body.
        /// </summary>
        public NumberingLevel()
        {
            style = new Style();
            style.Type = SectionKind.Header;

            runStyle = new Style();
            runStyle.Type = SectionKind.Body;

            style.Type = SectionKind.Numbering;
        }

        public Dalronia.Publisher.Number.NumberStyle Formatter
        {
            get { return formatter; }
            set { formatter = value; }
        }


        public Style RunStyle
        {
            get { return runStyle; }
            set { runStyle = value; }
        }


        public int StartValue
        {
            get { return startValue; }
            set { startValue = value; }
        }

        public StringTable Format
        {
            get { return format; }
            set { format = value; }
        }

        public string LevelText
        {
            get { return levelText; }
            set { levelText = value; }
        }

        /// <summary>
        /// Converts the stored CellAlign to a Spacing value. Any alignment other than Center, Left
        /// or Right maps to Left.
        /// </summary>
        public Spacing Justification
        {
            get
            {
                switch (alignment)
                {

                    case CellAlign.Center:
                        return Spacing.Center;
                    case CellAlign.Left:
                        return Spacing.Left;
                    case CellAlign.Right:
                        return Spacing.Right;
                    default:
                        return Spacing.Left;
                }

            }
        }

        public CellAlign Alignment
        {
            get { return alignment; }
            set { alignment = value; }

        }

        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        public int NumberId
        {
            get { return numberId; }
            set { numberId = value; }
        }

        /// <summary>
        /// Chooses a formatter class from format and seeds it with StartValue - 1; for example, a
        /// start of 3 is passed as 2. None, Unspecified, CardinalText, Ordinal and any unlisted
        /// format leave formatter null. Call this after StartValue and Format are final, because
        /// the start is copied into the new formatter and later changes do not reach it.
        /// </summary>
        public void CreateFormatter()
        {
            switch (format)
            {
                case StringTable.None:
                    {
                        formatter = null;
                        break;
                    }
                    // upper roman
                case StringTable.UpperRoman:
                    {
                        formatter = new Dalronia.Publisher.Number.RomanStyle(StartValue - 1, "", "", true);
                        break;
                    }
                // decimal
                case StringTable.Decimal:
                    {
                        formatter = new Dalronia.Publisher.Number.DecimalStyle(StartValue - 1, "", "");
                        break;
                    }
                case StringTable.OrdinalText:
                    {
                        formatter = new Dalronia.Publisher.Number.WordStyle(StartValue - 1, "", "");
                        break;
                    }
                case StringTable.LowerLetter:
                    {
                        // Letter styles receive the alphabet to count in. This case and the
                        // upper-case one differ only in that string.
                        formatter = new Dalronia.Publisher.Number.LetterStyle(StartValue - 1, "", "", "abcdefghijklmnopqrstuvwxyz");
                        break;
                    }
                case StringTable.UpperLetter:
                    {
                        formatter = new Dalronia.Publisher.Number.LetterStyle(StartValue - 1, "", "", "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
                        break;
                    }
                case StringTable.Unspecified:
                    {
                        formatter = null;
                        break;
                    }
                // lower roman
                case StringTable.LowerRoman:
                    {
                        formatter = new Dalronia.Publisher.Number.RomanStyle(StartValue - 1, "", "", false);
                        break;
                    }
                // cardinal text
                case StringTable.CardinalText:
                    {
                        formatter = null;
                        break;
                    }
                // ordinal text
                case StringTable.Ordinal:
                    {
                        formatter = null;
                        break;
                    }
                case StringTable.Plain:
                    {
                        // Plain uses the longer DecimalStyle overload, passing empty strings plus
                        // the extra arguments 0 and 2, unlike the Decimal case.
                        formatter = new Dalronia.Publisher.Number.DecimalStyle(StartValue - 1, String.Empty, String.Empty, 0, String.Empty, 2);
                        break;
                    }

                default:
                    {
                        formatter = null;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Resource
    /// </summary>
    internal class AbstractNumbering
    {
        /// <summary>
        /// Levels keyed by level number, filled through the indexer setter.
        /// </summary>
        internal Dictionary<int, NumberingLevel> levels;
        public AbstractNumbering()
        {
            levels = new Dictionary<int, NumberingLevel>();


        } public virtual NumberingLevel this[int level]
        {
            get
            {
                // A missing level falls back to level 0, so a numbering that defines only level 0
                // serves every depth. If level 0 is also absent, the dictionary throws
                // KeyNotFoundException.
                if (levels.ContainsKey(level)) return levels[level];
                return levels[0];
            }
            set
            {


                levels[level] = value;


            }
        }

    }

    /// <summary>
    /// List
    /// </summary>
    internal class NumberingInstance : AbstractNumbering
    {
        /// <summary>
        /// Levels defined directly on the instance. They take precedence over the parent's levels.
        /// </summary>
        private Dictionary<int, NumberingLevel> ownLevels;
        private AbstractNumbering parent;
        /// <summary>
        /// The referenced id is kept even when Parent could not be resolved.
        /// </summary>
        private int parentId;

        public NumberingInstance()
        {
            ownLevels = new Dictionary<int, NumberingLevel>();
        }

        public override NumberingLevel this[int level]
        {
            get
            {
                // Lookup order is the instance's own level, then the parent's indexer, which may
                // fall back to the parent's level 0. With no parent, a missing level yields null
                // instead of throwing.
                if (ownLevels.ContainsKey(level)) return ownLevels[level];

                if (parent == null) return null;
                // Если нету в текущем, смотрим в базовом
                return parent[level];
            }
            set
            {
                ownLevels[level] = value;
            }
        }

        public AbstractNumbering Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public int ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }
    }

}
namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// Font set
    /// </summary>
    internal class FontSet
    {
        string ascii = "";
        string highAnsi = "";
        string cs = "";
        string eastAsia = "";
        string hint = "";

        public string this[ContentOptions.FontType type]
        {
            get
            {
                // Only HighAnsi, Ascii and CS are served. EastAsia, Hint and any other type return
                // an empty string, not null.
                switch (type)
                {
                    case ContentOptions.FontType.HighAnsi:
                        return HighAnsi;
                    case ContentOptions.FontType.Ascii:
                        return Ascii;
                    case ContentOptions.FontType.CS:
                        return CS;
                    default:
                        return "";

                }
            }
        }

        /// <summary>
        /// Set
        /// </summary>
        /// <param name="src">Исходное значение</param>
        public void Set(FontSet src)
        {
            // A null source leaves the current five names unchanged. Otherwise every name is
            // replaced, including with empty or null values.
            if (src == null) return;
            ascii = src.ascii;
            highAnsi = src.highAnsi;
            cs = src.cs;
            eastAsia = src.eastAsia;
            hint = src.hint;

        }

        public string Ascii
        {
            get { return ascii; }
            set { ascii = value; }
        }

        public string HighAnsi
        {
            get { return highAnsi; }
            set { highAnsi = value; }
        }

        public string CS
        {
            get { return cs; }
            set { cs = value; }
        }

        public string EastAsia
        {
            get { return eastAsia; }
            set { eastAsia = value; }
        }

        public string Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        public bool Equals(FontSet other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Compares the five names with object.Equals, which for strings is ordinal value
            // equality, and treats two null names as equal.
            return Equals(other.ascii, ascii) && Equals(other.highAnsi, highAnsi) && Equals(other.cs, cs) && Equals(other.eastAsia, eastAsia) && Equals(other.hint, hint);
        }

        public override bool Equals(Object other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // This is an exact type check, so an instance of a derived type never equals a FontSet
            // here.
            if (other.GetType() != typeof(FontSet)) return false;
            return Equals((FontSet)other);
        }

        public override int GetHashCode()
        {
            // Combines the same five fields that Equals compares, multiplying by 397 between
            // steps, and null names contribute 0. Because the fields are settable, the hash
            // changes whenever a name changes.
            int hash = (ascii != null ? ascii.GetHashCode() : 0);
            hash = (hash * 397) ^ (highAnsi != null ? highAnsi.GetHashCode() : 0);
            hash = (hash * 397) ^ (cs != null ? cs.GetHashCode() : 0);
            hash = (hash * 397) ^ (eastAsia != null ? eastAsia.GetHashCode() : 0);
            hash = (hash * 397) ^ (hint != null ? hint.GetHashCode() : 0);
            return hash;
        }

        public static bool operator ==(FontSet left, FontSet right)
        {
            // Goes through the static object.Equals, so two nulls are equal and a single null is
            // not, and neither side is dereferenced when null.
            return Equals(left, right);

        }

        public static bool operator !=(FontSet left, FontSet right)
        {
            return !Equals(left, right);
        }
    }

    /// <summary>
    /// Tab
    /// </summary>
    internal class TabStop
    {
        /// <summary>
        /// Holds the value exactly as assigned; the Position getter divides it by 20.
        /// </summary>
        private double position;
        private bool isDefault;

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }


        public Justification Leader
        {
            get { return leader; }
            set { leader = value; }
        }


        /// <summary>
        /// The setter stores its argument unchanged and the getter returns it divided by 20, so
        /// assigning 1440 reads back as 72.
        /// </summary>
        public double Position
        {
            get { return position / 20; }
            set { position = value; }
        }

        public Spacing Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        public Dalronia.Formatting.Layout.Area.Edge Anchor
        {
            get
            {
                // Maps alignment to a layout edge: Center to Inner, Right to End, and Left or any
                // other value to Begin.
                switch (alignment)
                {
                    case Spacing.Center:
                        return Dalronia.Formatting.Layout.Area.Edge.Inner;
                    case Spacing.Right:
                        return Dalronia.Formatting.Layout.Area.Edge.End;
                    case Spacing.Left:
                    default:
                        return Dalronia.Formatting.Layout.Area.Edge.Begin;

                }

            }
        }


        /// <summary>
        /// A new tab has no leader and left alignment until these are set.
        /// </summary>
        private Justification leader = Justification.None;
        private Spacing alignment = Spacing.Left;

    }

    /// <summary>
    /// List Tab
    /// </summary>
    internal class TabStopCollection
    {
        private List<TabStop> tabs;

        public TabStopCollection(int capacity)
        {
            // The capacity only presizes the list; Count starts at 0.
            tabs = new List<TabStop>(capacity);
        }

        /// <summary>
        /// Inserts at the front instead of appending, so the list is unsorted until Sort is called.
        /// The position goes through the Position setter and is therefore read back divided by 20.
        /// </summary>
        public void PrependTab(double position, Spacing alignment)
        {
            TabStop tabstop = new TabStop();
            tabstop.Position = position;
            tabstop.Alignment = alignment;
            tabstop.Leader = Justification.None;
            tabs.Insert(0, tabstop);
        }

        public void Add(TabStop TabStop)
        {
            tabs.Add(TabStop);
        }

        public TabStop this[int index]
        {
            get { return tabs[index]; }
            set { tabs[index] = value; }
        }

        public int Count
        {
            get { return tabs.Count; }
        }

        /// <summary>
        /// Упорядочивает позиции 
        /// </summary>
        public void Sort()
        {
            // Sorting is skipped for zero or one tab. List.Sort is not stable, so tabs at equal
            // positions may change order.
            if (tabs.Count > 1)
                tabs.Sort(new TabStopComparer());
        }

        public bool Contains(double position)
        {

            foreach (TabStop tabstop in tabs)
            {
                // Uses exact double equality against each tab's Position getter, which returns the
                // stored value divided by 20. A tab prepended at 1440 therefore matches 72, not
                // 1440.
                if (tabstop.Position == position)
                    return true;
            }
            return false;
        }

    }

    /// <summary>
    /// Tabs comparer
    /// </summary>
    internal class TabStopComparer : System.Collections.Generic.IComparer<TabStop>
    {
        public int Compare(TabStop x, TabStop y)
        {
            // Orders by the divided Position. Every tab is divided by the same 20, so this gives
            // the same order as the stored values.
            return x.Position.CompareTo(y.Position);
        }
    }
}

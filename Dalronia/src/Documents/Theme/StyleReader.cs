/*
 * Builds a table of named Style objects from a styles XML tree, links them into inheritance
 * chains, and later inserts list label content into numbered paragraphs. ReadStyles first loads
 * theme fonts from the first related theme part. It then hands each top-level child to
 * ReadDocumentDefaults or ReadStyle, and finally calls LinkStyles so that Template, Scope and Base
 * can point at styles declared further down. ReadStyle passes one Style through the property
 * readers, which write typed keys and give unnamed styles a package default kept in packageStyles.
 * InsertColumnContent runs during content building, using the numbering reference that ReadSpacing
 * stored together with the formatter's instances and counters.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Packaging;
using Dalronia.Publishing;
using Dalronia.Layout.Formatting;

namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// Style declarations processor.
    /// </summary>
    internal class StyleReader
    {
        /// <summary>
        /// The styles. Key - class name.
        /// </summary>
        Dictionary<string, Style> styles;

        /// <summary>
        /// Метод построения контента.
        /// </summary>
        ContentFormatter formatter;

        /// <summary>
        /// Document default style.
        /// </summary>
        Style defaultStyle;

        /// <summary>
        /// Supplies the element types (appinfoType, keyType, annotationType, anyType) and the
        /// processContentsElement attribute id that InsertColumnContent uses to build synthetic
        /// nodes. It is set only by the two-argument constructor and is exposed through the Report
        /// property.
        /// </summary>
        CoreSchemaLoader schemaLoader;

        /// <summary>
        /// Theme read by ReadStyles from the first related part of type Theme. It stays null when
        /// no such part exists, and ReadFontNames then skips every theme font lookup. It is filled
        /// before any style is read, so theme fonts resolve for all styles in the same pass.
        /// </summary>
        internal ThemeColorScheme listLabels;

        /// <summary>
        /// Gets the document default style.
        /// </summary>
        public Style DefaultStyle
        {
            // Null until ReadDocumentDefaults has run. Styles read before the defaults element
            // therefore see null here, and so does LinkStyles when no defaults element exists.
            get { return defaultStyle; }
        }

        /// <summary>
        /// Item node styles.
        /// </summary>
        Dictionary<int, Style> numberedStyles = new Dictionary<int, Style>();

        /// <summary>
        /// Default styles registered by ReadStyle, keyed first by the package a style came from and
        /// then by its type. RegisterDefaultStyle fills this table and HasStyle and FindStyle read
        /// it, so defaults from different packages do not mix.
        /// </summary>
        Dictionary<Package, Dictionary<SectionKind, Style>> packageStyles = new Dictionary<Package, Dictionary<SectionKind, Style>>();

        /// <summary>
        /// Shared key for nodes that carry Info without a PackagePart and for styles with no
        /// package of their own. All such nodes and styles fall into one bucket of packageStyles.
        /// </summary>
        Package defaultPackage = new Package();

        /// <summary>
        /// Sets up only the styles table. formatter and schemaLoader stay null, so ReadStyles and
        /// InsertColumnContent need an instance built with the two-argument constructor.
        /// </summary>
        public StyleReader()
        {
            styles = new Dictionary<string, Style>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the styles table exists before the
        /// collaborators are stored.
        /// </summary>
        public StyleReader(CoreSchemaLoader schemaLoader, ContentFormatter formatter)
            : this()
        {
            this.schemaLoader = schemaLoader;
            this.formatter = formatter;
        }

        /// <summary>
        /// Reads the styles of the document.
        /// </summary>
        /// <param name="root"> Styles root node </param>
        public void ReadStyles(IXmlNode root)
        {
            // The theme lookup needs the formatter's content collection. Without one, listLabels
            // keeps its current value and theme font references are not resolved.
            if (formatter.contentCollection != null)
            {
                ThemeReader themeReader;
                foreach (KeyValuePair<string, PackageRelationship> relationship in formatter.contentCollection.Relationships)
                {
                    // A relationship whose target part is missing is skipped rather than
                    // dereferenced.
                    if (relationship.Value.GetTargetPart() != null
                        && relationship.Value.GetTargetPart().Type == ContentType.Theme)
                    {
                        themeReader = new ThemeReader();
                        // Only the first theme part found is read, and the break stops later theme
                        // relationships from replacing it. The part's XmlContent must be a
                        // DocumentElement2 for the cast to succeed.
                        listLabels = themeReader.ReadTheme((DocumentElement2)relationship.Value.GetTargetPart().XmlContent);
                        break;
                    }
                }
            }

            // Children are handled in document order. A style read before the defaults element
            // therefore finds defaultStyle null in ReadRunProperties, and element codes other than
            // the two below are ignored.
            foreach (IXmlNode element in root.Children3)
            {
                switch (element.Name.LocalName.Code)
                {
                    case 1610:
                        ReadDocumentDefaults(element);
                        break;

                    case 5203:
                        ReadStyle(element);
                        break;
                }
            }

            // Linking runs only once every style is in the table, so references to styles declared
            // later in the tree still resolve.
            LinkStyles();
        }

        /// <summary>
        /// Link styles for classes with "extends" attribute.
        /// </summary>
        private void LinkStyles()
        {
            String extends;
            // Only properties of the Style values change inside the loop, never the dictionary
            // itself, so assigning while enumerating keeps the enumeration valid.
            foreach (KeyValuePair<string, Style> pair in styles)
            {
                // The Identifier value, stored by ReadStyle from a child element, names the
                // template style. An unknown name clears Template instead of keeping an older
                // link, so every call recomputes every template.
                extends = pair.Value.Get<String>(Keys.Identifier);
                if (extends != null && styles.ContainsKey(extends))
                {
                    pair.Value.Template = styles[extends];
                }
                else
                {
                    pair.Value.Template = null;
                }

                // A style whose Language names itself is not scoped to itself and falls back to
                // defaultStyle. A Language value that is not a key in styles also falls back to
                // defaultStyle.
                if (pair.Value.Get<String>(Keys.Language) != null && pair.Value.Get<String>(Keys.Language) != pair.Key
                    && styles.ContainsKey(pair.Value.Get<String>(Keys.Language)))
                {
                    pair.Value.Scope = styles[pair.Value.Get<String>(Keys.Language)];
                }
                else
                {
                    // This branch replaces any Base given while the style was read. A style that
                    // receives a Scope keeps whatever Base it already had.
                    pair.Value.Base = defaultStyle;
                }
            }
        }

        /// <summary>
        /// Gets the schema loader.
        /// </summary>
        public CoreSchemaLoader Report
        {
            // Returns the schema loader passed to the constructor; it is null when the
            // parameterless constructor was used.
            get { return schemaLoader; }
        }

        /// <summary>
        /// Gets item node styles.
        /// </summary>
        public Dictionary<int, Style> NumberedStyles
        {
            // Returns the field's own dictionary object, so entries added by callers change the
            // reader's table.
            get { return numberedStyles; }
        }

        /// <summary>
        /// Gets the package the node belongs to.
        /// </summary>
        /// <param name="node"> node </param>
        /// <returns> Package </returns>
        private Package GetPackage(IXmlNode node)
        {
            // A node without Info yields null, which makes HasStyle false and FindStyle return
            // null for that node.
            if (node != null && node.Info != null)
            {
                // Info.UserData links the node to the part it was loaded from. Any value other
                // than a PackagePart falls back to the shared defaultPackage.
                PackagePart metadata = node.Info.UserData as PackagePart;
                if (metadata != null)
                {
                    return metadata.ParentPackage;
                }

                return defaultPackage;
            }

            return null;
        }

        private Package GetPackage(Style style)
        {
            if (style != null)
            {
                // Lookup order is the package stored on the style, then the package of its node,
                // then defaultPackage. For a non-null style the result is never null, so
                // RegisterDefaultStyle always receives a usable key.
                return style.Source ?? GetPackage((IXmlNode)style.Node) ?? defaultPackage;
            }

            return null;
        }

        private void RegisterDefaultStyle(SectionKind type, Style style)
        {
            // Creates the inner table for a package on first use. The indexer assignment then
            // replaces any default already registered for the same package and type, so the last
            // default declared wins.
            Package xmlType = GetPackage(style);
            if (!packageStyles.ContainsKey(xmlType))
            {
                packageStyles.Add(xmlType, new Dictionary<SectionKind, Style>());
            }
            packageStyles[xmlType][type] = style;
        }

        /// <summary>
        /// Gets the default style by style type and input element.
        /// </summary>
        /// <param name="type"> Style type </param>
        /// <param name="node"> Input element </param>
        /// <returns> Default style </returns>
        public Style FindStyle(SectionKind type, IXmlNode node)
        {
            // HasStyle has already checked each dictionary step, so both indexers here find their
            // entries.
            if (HasStyle(type, node))
            {
                return packageStyles[GetPackage(node)][type];
            }

            return null;
        }

        /// <summary>
        /// Checks whether a default style by style type and input element exists.
        /// </summary>
        /// <param name="type"> Style type </param>
        /// <param name="node"> Input element </param>
        /// <returns> A true value if the default style exists. A false otherwise. </returns>
        public bool HasStyle(SectionKind type, IXmlNode node)
        {
            // Short-circuit order matters: a null package stops the check before it is used as a
            // dictionary key, where a null key would throw ArgumentNullException. GetPackage is
            // evaluated up to three times per call.
            return GetPackage(node) != null && packageStyles.ContainsKey(GetPackage(node)) && packageStyles[GetPackage(node)].ContainsKey(type);
        }

        private void ReadStyle(IXmlNode node)
        {
            // Top-level declarations always replace an earlier style of the same name;
            // ReadNamedStyles passes false instead.
            ReadStyle(node, true);
        }

        /// <summary>
        /// Reads a style declaration.
        /// </summary>
        /// <param name="node"> Style node </param>
        /// <param name="allowToSave"> A true value if the style replaces an existing one </param>
        private void ReadStyle(IXmlNode node, bool allowToSave)
        {
            // The name comes from attribute 486544472 when it is present, otherwise from attribute
            // 5209. One of the two must exist, because ToString is called on the chosen value.
            String className = node.Attributes[486544472] == null ? node.Attributes[5209].ToString() : node.Attributes[486544472].ToString();
            Style style = new Style();
            style.Source = GetPackage(node);
            // Title is set before any child is read. This makes the unnamed-style checks at the
            // end of ReadStyleElement, ReadTextStyle and ReadRunProperties skip named styles, so
            // those styles never take a package default as Base there.
            style.Set<String>(Keys.Title, className);
            // A missing type attribute makes the style Header (paragraph).
            style.Type = node.Attributes[486544959] == null ? SectionKind.Header : (SectionKind)((IdentifierAttribute)node.Attributes[486544959]).Type;

            // When attribute 486540681 is present with Type 4, the style becomes the default for
            // its package and type and is locked. Registration happens before the children are
            // read and regardless of allowToSave.
            if (node.Attributes[486540681] != null 
                && ((IdentifierAttribute)node.Attributes[486540681]).Type == 4)
            {
                RegisterDefaultStyle(style.Type, style);
                style.IsLocked = true;
            }

            // Each recognised child hands the same Style to a reader that adds keys to it. A
            // repeated child writes the same keys again, and unknown codes are ignored.
            foreach (IXmlNode child in node.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 5420:
                        ReadStyleElement(style, child, false);
                        break;

                    case 5432:
                        ReadLevelStyle(style, child);
                        break;

                    case 4095:
                        ReadTextStyle(child, null, style);
                        break;

                    case 4510:
                        ReadRunProperties(child, style);
                        break;

                    case 5441:
                        ReadBorderSettings(child, style);
                        break;

                    case 5666:
                        ReadPositionSettings(child, style);
                        break;

                    case 405:
                        // Stores the name of the style this one builds on, which LinkStyles later
                        // turns into Template. The value attribute must be present.
                        style.Set<String>(Keys.Identifier, child.Attributes[486545120].ToString());
                        break;
                }
            }

            // With allowToSave false the first declaration of a name wins, and later ones are read
            // but dropped. With true the last declaration wins.
            if (allowToSave || !styles.ContainsKey(className))
            {
                styles[className] = style;
            }
        }

        /// <summary>
        /// Reads a block of table-level properties into the style. Each recognised child sets keys
        /// and unknown children are ignored. ReadStyle and ReadLevelStyle both call this, so level
        /// styles get the same set.
        /// </summary>
        public void ReadBorderSettings(IXmlNode node, Style style)
        {
            foreach (IXmlNode child in node.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 908:
                    {
                        // The GetLength result is truncated to int before it is stored as the
                        // mask.
                        style.Set<int>(Keys.IncludeMask, (int)((DocumentElement2)child).GetLength(486545120));
                        break;
                    }

                    case 5438:
                    {
                        ReadBorderEdges(child, style);
                        break;
                    }

                    case 4753:
                    {
                        // ReadShading blends a background and a pattern color by the fraction the
                        // pattern code selects.
                        style.Set<ColorValue>(Keys.ShadowColor, ReadShading(child));
                        break;
                    }

                    case 5411:
                    {
                        // The raw length is divided by 20; for example, 360 becomes 18.
                        style.Set<double>(Keys.Shift, ((DocumentElement2)child).GetLength(486545234) / 20d);
                        break;
                    }

                    case 5445:
                    {
                        style.Set<LengthAttribute>(Keys.NameAttribute, ReadMeasure(child));
                        break;
                    }

                    case 5440:
                    {
                        ReadMargins(style, child);
                        break;
                    }

                    case 5480:
                    {
                        // The value attribute must be present; its Type is cast directly to
                        // CellPadding.
                        style.Set<CellPadding>(Keys.Overflow, (CellPadding)child.Attributes[486545120].Type);
                        break;
                    }

                    case 5864:
                    {
                        if (child.Attributes[486545120] != null)
                        {
                            // A missing attribute leaves the Vertical key unset.
                            style.Set<VerticalAlign>(Keys.Vertical, (VerticalAlign)child.Attributes[486545120].Type);
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one color for a shading element by mixing a background with a pattern color,
        /// weighted by the fraction that the pattern code selects.
        /// </summary>
        private ColorValue ReadShading(IXmlNode shading)
        {
                // Background: white when attribute 486541293 is missing or has Type 1, otherwise
                // that attribute's color.
                ColorValue color =
                shading.Attributes[486541293] == null
                || shading.Attributes[486541293].Type == 1
                    ? new ColorValue(0d, SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d })
                    : ((ColorAttribute)shading.Attributes[486541293]).Color;

                // Pattern color: black (three zero components) when attribute 486540204 is missing
                // or has Type 1, otherwise that attribute's color.
                ColorValue shadingColor = shading.Attributes[486540204] != null
                                       && shading.Attributes[486540204].Type != 1
                                         ? ((ColorAttribute)shading.Attributes[486540204]).Color
                                         : new ColorValue(SRgbColorSpace.Instance, new double[3]);

                // A missing pattern attribute gives code 0, which falls to the default case.
                int type = shading.Attributes[486545120] == null
                          ? 0
                          : shading.Attributes[486545120].Type;

                double fraction = 0.0;
                // Codes 0x06 through 0x1c map to the fractions below, with 0x10 giving 0.05 out of
                // sequence, and 0x1e gives the full pattern color. Any other code, including 0,
                // 0x1d and values above 0x1e, returns the background unchanged without blending.
                switch (type)
                {
                    case 0x06:
                        fraction = 0.1;
                        break;
                    case 0x07:
                        fraction = 0.125;
                        break;
                    case 0x08:
                        fraction = 0.15;
                        break;
                    case 0x09:
                        fraction = 0.2;
                        break;
                    case 0x0a:
                        fraction = 0.25;
                        break;
                    case 0x0b:
                        fraction = 0.3;
                        break;
                    case 0x0c:
                        fraction = 0.35;
                        break;
                    case 0x0d:
                        fraction = 0.375;
                        break;
                    case 0x0e:
                        fraction = 0.4;
                        break;
                    case 0x0f:
                        fraction = 0.45;
                        break;

                    case 0x10:
                        fraction = 0.05;
                        break;

                    case 0x11:
                        fraction = 0.5;
                        break;
                    case 0x12:
                        fraction = 0.55;
                        break;
                    case 0x13:
                        fraction = 0.6;
                        break;
                    case 0x14:
                        fraction = 0.625;
                        break;
                    case 0x15:
                        fraction = 0.65;
                        break;
                    case 0x16:
                        fraction = 0.7;
                        break;
                    case 0x17:
                        fraction = 0.75;
                        break;
                    case 0x18:
                        fraction = 0.8;
                        break;
                    case 0x19:
                        fraction = 0.85;
                        break;
                    case 0x1a:
                        fraction = 0.875;
                        break;
                    case 0x1b:
                        fraction = 0.9;
                        break;
                    case 0x1c:
                        fraction = 0.95;
                        break;

                    case 0x1e:
                        fraction = 1.0;
                        break;

                    default:
                        return color;
                }

                // Example: code 0x0a gives 0.25. A white background (1,1,1) and a black pattern
                // (0,0,0) then blend to 0.75 in each channel.
                return BlendColors(fraction, color, shadingColor);
        }

        /// <summary>
        /// Mixes each channel as (1 - fraction) * background + fraction * foreground, so fraction 0
        /// returns the background and 1 returns the foreground. Only the first three components of
        /// each color are read, so both colors need at least three, and the result is always in
        /// sRGB.
        /// </summary>
        private ColorValue BlendColors(double fraction, ColorValue background, ColorValue foreground)
        {
            return new ColorValue(SRgbColorSpace.Instance, new double[] { (1d - fraction) * background.Components[0] + fraction * foreground.Components[0],
                                              (1d - fraction) * background.Components[1] + fraction * foreground.Components[1],
                                              (1d - fraction) * background.Components[2] + fraction * foreground.Components[2] });
        }

        /// <summary>
        /// Builds a separate Style for one level of a style and stores it in the parent's Levels at
        /// the index given by its Caption. The level style is typed Styles and reads only four
        /// kinds of child.
        /// </summary>
        private void ReadLevelStyle(Style style, IXmlNode node)
        {
            Style element = new Style();
            element.Source = GetPackage(node);
            // Attribute 486544959 must be present. Caption is set before the children are read, so
            // ReadBorderEdges, reached through ReadBorderSettings, sees it and places borders by
            // level. A top-level style has no Caption and uses Centre there.
            element.Set<GlyphKind>(Keys.Caption, (GlyphKind)((IdentifierAttribute)node.Attributes[486544959]).Type);
            element.Type = SectionKind.Styles;

            foreach (IXmlNode n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 5420:
                        ReadStyleElement(element, n, false);
                        break;

                    case 4095:
                        ReadTextStyle(n, null, element);
                        break;

                    case 4510:
                        ReadRunProperties(n, element);
                        break;

                    case 5441:
                        ReadBorderSettings(n, element);
                        break;
                }
            }

            // A later level with the same Caption replaces the earlier one in Levels.
            style.Levels[(int)element.Get<GlyphKind>(Keys.Caption)] = element;
        }

        internal NumberAttribute ReadMeasure(IXmlNode node)
        {
            int unit;
            // The unit comes from attribute 486544959 and defaults to 2 when that attribute is
            // missing.
            if (node.Attributes[486544959] != null)
            {
                unit = node.Attributes[486544959].Type;
            }
            else
            {
                unit = 2;
            }

            // A missing value attribute yields 100 of kind Percent2 whatever the unit, so a side
            // element without a value still produces a number.
            if (node.Attributes[486545234] == null)
            {
                return new NumberAttribute(100d, AttributeKind.Percent2);
            }

            // Unit 2 divides by 20 and gives kind Percent; unit 4 divides by 50 and gives kind
            // Percent2. For example, unit 2 with 480 gives 24, and unit 4 with 2500 gives 50. Any
            // other unit yields NaN with kind None.
            switch (unit)
            {
                case 2:
                    return new NumberAttribute(((NumberAttribute)node.Attributes[486545234]).Number / 20d, AttributeKind.Percent);
                case 4:
                    return new NumberAttribute(((NumberAttribute)node.Attributes[486545234]).Number / 50d, AttributeKind.Percent2);
                default:
                    return new NumberAttribute(double.NaN, AttributeKind.None);
            }
        }

        /// <summary>
        /// Reads the table properties of a style.
        /// </summary>
        public void ReadStyleElement(Style style, IXmlNode node, bool nested)
        {
            // The foreach casts every child to DocumentElement2, so a child of another type throws
            // InvalidCastException. The nested flag is passed on to ReadBorderSides and turns off
            // the table default inheritance at the end.
            foreach (DocumentElement2 classatrr in node.Children3)
            {
                switch (classatrr.Name.LocalName.Code)
                {
                    case 5429:
                        {
                            // The value attribute must be present. Scope is set here only if the
                            // named style has already been read; later ones are linked by
                            // LinkStyles.
                            style.Set<String>(Keys.Language, classatrr.Attributes[486545120].ToString());
                            String copyStyle = style.Get<String>(Keys.Language);
                            if (styles.ContainsKey(copyStyle) && styles[style.Get<String>(Keys.Language)] != null)
                            {
                                style.Scope = styles[style.Get<String>(Keys.Language)];
                            }
                            break;
                        }

                    case 5409:
                        {
                            ReadBorderSides(classatrr, style, nested);
                            break;
                        }

                    case 5411:
                        {
                            // Divides by 144; for example, 288 becomes 2.
                            style.Set<double>(Keys.Shift, classatrr.GetLength(486545234) / 144d);
                            break;
                        }

                    case 5434:
                        {
                            style.Set<LengthAttribute>(Keys.ElementAttribute, ReadMeasure(classatrr));
                            break;
                        }

                    case 5416:
                        {
                            if (classatrr.Attributes[486544959] != null)
                            {
                                // IsDefaulted is true only for Type 1. A missing attribute leaves
                                // the key unset rather than false.
                                style.Set<bool>(Keys.IsDefaulted, classatrr.Attributes[486544959].Type == 1);
                            }

                            break;
                        }

                    case 2837:
                        {
                            // The value attribute must be present; its Type is cast directly to
                            // CellAlign.
                            style.Set<CellAlign>(Keys.Anchor, (CellAlign)classatrr.Attributes[486545120].Type);
                            break;
                        }

                    case 5410:
                        {
                            ReadPadding(style, classatrr);
                            break;
                        }

                    case 5417:
                        {
                            // ReadConditionMask rearranges the source bits into a result that
                            // starts with the low eight bits set.
                            style.Set<int>(Keys.SpecificityMask, ReadConditionMask(classatrr));
                            break;
                        }

                    case 463:
                        {
                            style.Set<bool>(Keys.IsCollapsed, ReadFlag(classatrr));
                            break;
                        }
                }
            }

            // A style that is not nested, has no name and no scope inherits the package default of
            // the Styles (table) type. The default itself and defaultStyle are excluded so neither
            // becomes its own base.
            if (!nested && !style.ContainsKey<String>(Keys.Title) && style.Scope == null)
            {
                IXmlNode isseteelement = node;
                if (HasStyle(SectionKind.Styles, isseteelement) && !ReferenceEquals(style, FindStyle(SectionKind.Styles, isseteelement))
                    && !ReferenceEquals(style, defaultStyle))
                {
                    style.Base = FindStyle(SectionKind.Styles, isseteelement);
                }
            }
        }

        /// <summary>
        /// Starts from 255 (bits 0 to 7 set) and copies source bits 5, 6, 7 and 8 to result bits
        /// 11, 10, 9 and 8. Source bit 9 clears result bits 4 and 5, and source bit 10 clears bits
        /// 6 and 7. Example: source 544 (bits 5 and 9) gives 255 | 2048 = 2303, and clearing bits 4
        /// and 5 leaves 2255.
        /// </summary>
        private int ReadConditionMask(IXmlNode node)
        {
            // The length is truncated to int before its bits are tested.
            int treatAsSpaceMask = (int)((DocumentElement2)node).GetLength(486545120);
            int result = 255;
            result |= (treatAsSpaceMask & (1 << 5)) == 0 ? 0 : 1 << 11;
            result |= (treatAsSpaceMask & (1 << 6)) == 0 ? 0 : 1 << 10;
            result |= (treatAsSpaceMask & (1 << 7)) == 0 ? 0 : 1 << 9;
            result |= (treatAsSpaceMask & (1 << 8)) == 0 ? 0 : 1 << 8;
            // -1 has every bit set, so ANDing with it leaves the result unchanged when the source
            // bit is clear.
            result &= (treatAsSpaceMask & (1 << 9)) != 0 ? ~((1 << 4) | (1 << 5)) : -1;
            result &= (treatAsSpaceMask & (1 << 10)) != 0 ? ~((1 << 6) | (1 << 7)) : -1;

            return result;
        }

        /// <summary>
        /// Each side child goes through ReadMeasure and only its ConvertedNumber is stored, so the
        /// measure's kind is not kept. Unrecognised children are ignored.
        /// </summary>
        private void ReadPadding(Style style, IXmlNode node)
        {
            foreach (IXmlNode n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 5613:
                    {
                        style.Set<double>(Keys.PaddingBottom, ReadMeasure(n).ConvertedNumber);
                        break;
                    }

                    case 618:
                    {
                        style.Set<double>(Keys.PaddingLeft, ReadMeasure(n).ConvertedNumber);
                        break;
                    }

                    case 2990:
                    {
                        style.Set<double>(Keys.PaddingTop, ReadMeasure(n).ConvertedNumber);
                        break;
                    }

                    case 4455:
                    {
                        style.Set<double>(Keys.PaddingRight, ReadMeasure(n).ConvertedNumber);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same child codes as ReadPadding but writes the margin keys. As there, a side
        /// element missing its value attribute still yields the 100 default from ReadMeasure.
        /// </summary>
        private void ReadMargins(Style style, IXmlNode node)
        {
            foreach (IXmlNode n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 5613:
                    {
                        style.Set<double>(Keys.LeftMargin, ReadMeasure(n).ConvertedNumber);
                        break;
                    }

                    case 618:
                    {
                        style.Set<double>(Keys.RightMargin, ReadMeasure(n).ConvertedNumber);
                        break;
                    }

                    case 2990:
                    {
                        style.Set<double>(Keys.TopMargin, ReadMeasure(n).ConvertedNumber);
                        break;
                    }

                    case 4455:
                    {
                        style.Set<double>(Keys.BottomMargin, ReadMeasure(n).ConvertedNumber);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets edge border info from a borders document node.
        /// </summary>
        /// <param name="node"> Borders document node </param>
        /// <returns> Edge border info </returns>
        public EdgeStyles ReadEdges(IXmlNode node)
        {
            // Sides that are absent stay as EdgeStyles' constructor leaves them, and a repeated
            // side element replaces the earlier one. Unlike ReadBorderEdges, this reads the two
            // inside edges (codes 396 and 436) and ignores codes 2750 and 2751.
            EdgeStyles edges = new EdgeStyles();
            foreach (IXmlNode n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 5613:
                        edges.Top = ReadBorderSide(n);
                        break;

                    case 618:
                        edges.Bottom = ReadBorderSide(n);
                        break;

                    case 4455:
                        edges.Right = ReadBorderSide(n);
                        break;

                    case 2990:
                        edges.Left = ReadBorderSide(n);
                        break;

                    case 396:
                        edges.InsideHorizontal = ReadBorderSide(n);
                        break;

                    case 436:
                        edges.InsideVertical = ReadBorderSide(n);
                        break;
                }
            }

            return edges;
        }

        /// <summary>
        /// Checks whether row style attributes of a conditional style type are supported.
        /// </summary>
        /// <param name="kind"> Conditional style type </param>
        /// <returns> A true value if the attributes are supported. A false otherwise. </returns>
        private bool SupportsRowStyle(int kind)
        {
            // The shift is 1 << (12 - kind), because subtraction binds tighter than shift in C#.
            // 3120 has bits 4, 5, 10 and 11 set, so kinds 8, 7, 2 and 1 return true. For example,
            // kind 2 gives 1 << 10 = 1024, and 3120 & 1024 is nonzero.
            int mask = 1 << 12 - kind;
            int _supported = 3120;
            return (_supported & mask) != 0;
        }

        /// <summary>
        /// Checks whether column style attributes of a conditional style type are supported.
        /// </summary>
        /// <param name="kind"> Conditional style type </param>
        /// <returns> A true value if the attributes are supported. A false otherwise. </returns>
        private bool SupportsColumnStyle(int kind)
        {
            // 960 has bits 6 through 9 set, so kinds 3 through 6 return true. Kind 0 gives 1 <<
            // 12, which lies outside this mask and the row mask alike.
            int mask = 1 << 12 - kind;
            int _supported = 960;
            return (_supported & mask) != 0;
        }

        /// <summary>
        /// Obtains the edge placement from a conditional style type.
        /// </summary>
        /// <param name="kind"> Conditional style type </param>
        /// <returns> Edge placement </returns>
        public Placement ClassifyEdge(int kind)
        {
            // Uses the same shift as the Supports methods. Kinds 1 and 2 fall in 3072 and give
            // Outermost, 3 and 4 fall in 768 and give Outer, 7 and 8 fall in 48 and give Inner,
            // and 5 and 6 fall in 192 and give Innermost. For example, kind 5 gives 1 << 7 = 128,
            // which only 192 contains.
            int mask = 1 << 12 - kind;
            int top = 3072;
            int bottom = 768;
            int right = 192;
            int left = 48;

            // The four masks share no bits, so the order of the tests does not change the result.
            // Any kind outside 1 to 8, including 0, reaches Centre.
            if ((mask & top) != 0)
            {
                return Placement.Outermost;
            }
            else if ((mask & bottom) != 0)
            {
                return Placement.Outer;
            }
            else if ((mask & left) != 0)
            {
                return Placement.Inner;
            }
            else if ((mask & right) != 0)
            {
                return Placement.Innermost;
            }

            return Placement.Centre;
        }

        /// <summary>
        /// Reads the cell borders of a style, placed by its conditional style type.
        /// </summary>
        public void ReadBorderEdges(IXmlNode node, Style style)
        {
            object caption = null;
            Placement marginType = Placement.Centre;

            // The style's Caption, set by ReadLevelStyle before that style's children are read,
            // picks the placement; a style without a Caption uses Centre.
            if (style.Values.TryGetValue(Keys.Caption.Id, out caption))
            {
                marginType = ClassifyEdge((int)caption);  
            }

            BorderSpec top = null;
            BorderSpec left = null;
            BorderSpec bottom = null;
            BorderSpec right = null;
            BorderSpec end = null;
            BorderSpec start = null;

            // Each side is read with nested false, and a repeated side element replaces the
            // earlier one.
            foreach (IXmlNode margin in node.Children3)
            {
                switch (margin.Name.LocalName.Code)
                {
                    case 5613:
                        top = ReadBorderSide(margin);
                        break;

                    case 2990:
                        left = ReadBorderSide(margin);
                        break;

                    case 618:
                        bottom = ReadBorderSide(margin);
                        break;

                    case 4455:
                        right = ReadBorderSide(margin);
                        break;

                    case 2750:
                        end = ReadBorderSide(margin);
                        break;

                    case 2751:
                        start = ReadBorderSide(margin);
                        break;
                }
            }

            // Each placement writes the six sides to its own set of keys, and an absent side
            // leaves its key untouched. Centre has no keys for the end and start sides, so those
            // two are read and then discarded.
            switch (marginType)
            {
                case Placement.Innermost:
                    if (left != null)
                    {
                        style.Set<BorderSpec>(Keys.TopBorderStyle, left);
                    }

                    if (right != null)
                    {
                        style.Set<BorderSpec>(Keys.LeftBorderColor, right);
                    }

                    if (top != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomBorderColor, top);
                    }

                    if (bottom != null)
                    {
                        style.Set<BorderSpec>(Keys.RightBorderStyle, bottom);
                    }

                    if (end != null)
                    {
                        style.Set<BorderSpec>(Keys.LeftBorderStyle, end);
                    }

                    if (start != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomBorderStyle, start);
                    }

                    break;
                case Placement.Inner:
                    if (left != null)
                    {
                        style.Set<BorderSpec>(Keys.LeftOffset, left);
                    }

                    if (right != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomRightInset, right);
                    }

                    if (top != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomLeftInset, top);
                    }

                    if (bottom != null)
                    {
                        style.Set<BorderSpec>(Keys.RightOffset, bottom);
                    }

                    if (end != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomOffset, end);
                    }

                    if (start != null)
                    {
                        style.Set<BorderSpec>(Keys.TopOffset, start);
                    }

                    break;

                case Placement.Outer:
                    if (left != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomBorderWidth, left);
                    }

                    if (right != null)
                    {
                        style.Set<BorderSpec>(Keys.RightBorderWidth, right);
                    }

                    if (top != null)
                    {
                        style.Set<BorderSpec>(Keys.TopBorderWidth, top);
                    }

                    if (bottom != null)
                    {
                        style.Set<BorderSpec>(Keys.LeftBorderWidth, bottom);
                    }

                    if (end != null)
                    {
                        style.Set<BorderSpec>(Keys.RightBorderColor, end);
                    }

                    if (start != null)
                    {
                        style.Set<BorderSpec>(Keys.TopBorderColor, start);
                    }

                    break;

                case Placement.Outermost:
                    if (left != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomLeftRadius, left);
                    }

                    if (right != null)
                    {
                        style.Set<BorderSpec>(Keys.TopRightRadius, right);
                    }

                    if (top != null)
                    {
                        style.Set<BorderSpec>(Keys.TopLeftRadius, top);
                    }

                    if (bottom != null)
                    {
                        style.Set<BorderSpec>(Keys.BottomRightRadius, bottom);
                    }

                    if (end != null)
                    {
                        style.Set<BorderSpec>(Keys.TopRightInset, end);
                    }

                    if (start != null)
                    {
                        style.Set<BorderSpec>(Keys.TopLeftInset, start);
                    }

                    break;

                case Placement.Centre:
                    if (left != null)
                    {
                        style.Set<BorderSpec>(Keys.HeaderBottom, left);
                    }

                    if (right != null)
                    {
                        style.Set<BorderSpec>(Keys.HeaderRight, right);
                    }

                    if (top != null)
                    {
                        style.Set<BorderSpec>(Keys.HeaderTop, top);
                    }

                    if (bottom != null)
                    {
                        style.Set<BorderSpec>(Keys.HeaderLeft, bottom);
                    }

                    break;
            }
        }

        /// <summary>
        /// Unlike ReadBorderEdges, this method writes sides to fixed keys whatever the style's
        /// Caption is. It passes nested through, so sides of type 107 become nil when nested is
        /// true.
        /// </summary>
        public void ReadBorderSides(IXmlNode node, Style style, bool nested)
        {
            foreach (IXmlNode n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 5613:
                    {
                        style.Set<BorderSpec>(Keys.BorderTop, ReadBorderSide(n, nested));
                        break;
                    }

                    case 618:
                    {
                        style.Set<BorderSpec>(Keys.BorderLeft, ReadBorderSide(n, nested));
                        break;
                    }

                    case 4455:
                    {
                        style.Set<BorderSpec>(Keys.BorderRight, ReadBorderSide(n, nested));
                        break;
                    }

                    case 2990:
                    {
                        style.Set<BorderSpec>(Keys.BorderBottom, ReadBorderSide(n, nested));
                        break;
                    }

                    case 2750:
                    {
                        style.Set<BorderSpec>(Keys.BorderEnd, ReadBorderSide(n, nested));
                        break;
                    }

                    case 2751:
                    {
                        style.Set<BorderSpec>(Keys.BorderStart, ReadBorderSide(n, nested));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets Border structure from border node.
        /// </summary>
        /// <param name="node"> Border node </param>
        /// <returns> Border structure </returns>
        public BorderSpec ReadBorderSide(IXmlNode node)
        {
            // The one-argument form never applies the nested replacement.
            return (ReadBorderSide(node, false));
        }

        public BorderSpec ReadBorderSide(IXmlNode node, bool nested)
        {
            BorderSpec border = new BorderSpec();
            // The border type comes from attribute 486545120. A missing type produces a default
            // border rather than an empty one.
            border.Type = (IdentifierAttribute)node.Attributes[486545120];
            if (border.Type == null)
            {
                // Defaults when no type is given are width 1, no spacing, black, and type 139 with
                // text "single". The early return skips the nested check below.
                border.Width = 1d;
                border.Spacing = 0d;
                border.InvertStyle = false;
                border.Color = new ColorValue(SRgbColorSpace.Instance, new double[3]);
                border.Type = new IdentifierAttribute(139, "single");
                return border;
            }
            else if (border.Type.Type != 106)
            {
                // Width and spacing are truncated to int and clamped at 0; for example, -4 becomes
                // 0 and 7.9 becomes 7.
                border.Width = (int)((DocumentElement2)node).GetLength(486544563);
                if (border.Width < 0d)
                {
                    border.Width = 0d;
                }

                border.Spacing = (int)((DocumentElement2)node).GetLength(486544254);
                if (border.Spacing < 0d)
                {
                    border.Spacing = 0d;
                }

                // InvertStyle is set only when attribute 486541544 is present with Type 4.
                border.InvertStyle = node.Attributes[486541544] != null && ((IdentifierAttribute)node.Attributes[486541544]).Type == 4;
                // ReadColor returns white for a missing attribute, a ContrastColor for Type 1, and
                // otherwise the attribute's color.
                border.Color = ReadColor(node, 486540204);
            }
            else
            {
                // Type 106 borders get width 0, no spacing and white, whatever other attributes
                // the node carries.
                border.Width = 0d;
                border.Spacing = 0d;
                border.InvertStyle = false;

                border.Color = new ColorValue(SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d });
            }

            // With nested true, a type 107 border keeps the width, spacing and color read above,
            // but its type becomes 106 with text "nil".
            if (nested && border.Type.Type == 107)
            {
                border.Type = new IdentifierAttribute(106, "nil");
            }

            return border;
        }

        /// <summary>
        /// Fills style with paragraph properties.
        /// </summary>
        /// <param name="node"> Source document node </param>
        /// <param name="parent"> Parent content element </param>
        /// <param name="style"> Style </param>
        public void ReadTextStyle(IXmlNode node, ContentElement parent, Style style)
        {
            // The foreach casts every child to DocumentElement2, so each child must be one.
            foreach (DocumentElement2 n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 460:
                        style.Set<bool>(Keys.IsSelectable, ReadFlag(n));
                        break;

                    case 1095:
                        // A missing value attribute counts as true, the same rule ReadFlag
                        // applies.
                        style.Set<bool>(Keys.IsBreakBefore, n.Attributes[486545120] == null || ((IdentifierAttribute)n.Attributes[486545120]).Type == 4);
                        break;

                    case 2681:
                        // Each of the four lengths is set only when GetLength returns a number,
                        // and each is divided by 20; for example, 720 becomes 36.
                        // InsertColumnContent multiplies OffsetX and Spacing by 20 again.
                        if (!double.IsNaN(n.GetLength(486542254)))
                        {
                            style.Set<double>(Keys.OffsetX, n.GetLength(486542254) / 20d);
                        }

                        if (!double.IsNaN(n.GetLength(486543719)))
                        {
                            style.Set<double>(Keys.OffsetY, n.GetLength(486543719) / 20d);
                        }

                        if (!double.IsNaN(n.GetLength(486541713)))
                        {
                            style.Set<double>(Keys.Spacing, n.GetLength(486541713) / 20d);
                        }

                        if (!double.IsNaN(n.GetLength(486541349)))
                        {
                            // Both this attribute and 486541713 write Spacing. When both are
                            // present, this negated value replaces the other.
                            style.Set<double>(Keys.Spacing, -n.GetLength(486541349) / 20d);
                        }

                        break;

                    case 2837:
                        if (n.Attributes[486545120] != null)
                        {
                            style.Set<CellAlign>(Keys.Horizontal, (CellAlign)((IdentifierAttribute)n.Attributes[486545120]).Type);
                        }

                        break;

                    case 2854:
                        style.Set<bool>(Keys.IsBreakAfter, ReadFlag(n));
                        break;

                    case 2855:
                        style.Set<bool>(Keys.IsKeepTogether, ReadFlag(n));
                        break;

                    case 3434:
                        style.Set<bool>(Keys.IsUnderlined, ReadFlag(n));
                        break;

                    case 3691:
                        ReadSpacing(n, style);
                        break;

                    case 3854:
                        // The length is truncated to int.
                        style.Set<int>(Keys.Index, (int)n.GetLength(486545120));
                        break;

                    case 3991:
                        style.Set<EdgeStyles>(Keys.Margins, ReadEdges(n));
                        break;

                    case 5016:
                        // Height, Width, LineHeight and MinHeight are stored raw, while Padding is
                        // divided by 20. The first three values are guarded by NaN checks, and the
                        // later ones by attribute presence.
                        if (!double.IsNaN(n.GetLength(486539688)))
                        {
                            style.Set<double>(Keys.Height, n.GetLength(486539688));
                        }

                        if (!double.IsNaN(n.GetLength(486539337)))
                        {
                            style.Set<double>(Keys.Width, n.GetLength(486539337));
                        }

                        if (!double.IsNaN(n.GetLength(486542310)))
                        {
                            style.Set<double>(Keys.Padding, n.GetLength(486542310) / 20d);
                        }

                        if (n.Attributes[486542332] != null)
                        {
                            style.Set<Visibility>(Keys.Orientation, (Visibility)((IdentifierAttribute)n.Attributes[486542332]).Type);
                        }

                        if (n.Attributes[486539342] != null)
                        {
                            style.Set<double>(Keys.LineHeight, n.GetLength(486539342));
                        }

                        if (n.Attributes[486539692] != null)
                        {
                            style.Set<double>(Keys.MinHeight, n.GetLength(486539692));
                        }

                        if (n.Attributes[486539690] != null)
                        {
                            // IsPrintable and IsEditable are true only for Type 4, and a missing
                            // attribute leaves each key unset.
                            style.Set<bool>(Keys.IsPrintable, n.Attributes[486539690].Type == 4);
                        }

                        if (n.Attributes[486539339] != null)
                        {
                            style.Set<bool>(Keys.IsEditable, n.Attributes[486539339].Type == 4);
                        }

                        break;

                    case 3898:
                        style.Set<bool>(Keys.IsStrikethrough, ReadFlag(n));
                        break;

                    case 5994:
                        style.Set<bool>(Keys.IsAutoWidth, ReadFlag(n));
                        break;

                    case 4211:
                    {
                        if (n.Attributes[486545120] != null)
                        {
                            // Any Base set earlier is dropped. The new name becomes Scope after
                            // the loop only if it names a Header style that has already been read.
                            style.Base = null;
                            style.Set<string>(Keys.Language, n.Attributes[486545120].ToString());
                        }

                        break;
                    }

                    case 5457:
                    {
                        // The value attribute must be present; its Type is cast directly to
                        // Anchor.
                        style.Set<Anchor>(Keys.Metrics, (Anchor)n.Attributes[486545120].Type);
                        break;
                    }

                    case 5377:
                    {
                        ReadTabStops(n, style);
                        break;
                    }

                    case 5259:
                        style.Set<bool>(Keys.IsVertical, ReadFlag(n));
                        break;

                    case 4753:
                    {
                        // The shaded color is stored as Foreground here, while ReadBorderSettings
                        // stores it as ShadowColor and ReadRunProperties as Shade.
                        style.Set<ColorValue>(Keys.Foreground, ReadShading(n));
                        break;
                    }

                    default:
                        {
                            // continue and break act the same here, since nothing follows the
                            // switch inside the loop.
                            continue;
                        }
                }
            }

            // Here the Language reference becomes Scope only when the referenced style is of the
            // Header type. The check in ReadRunProperties uses the Body
            // type instead.
            if (style.ContainsKey<String>(Keys.Language) && styles.ContainsKey(style.Get<String>(Keys.Language))
                  && styles[style.Get<String>(Keys.Language)].Type == SectionKind.Header)
            {
                // Only styles already in the table can be found here, so a reference to a later
                // Header style stays unresolved until LinkStyles runs.
                style.Scope = styles[style.Get<String>(Keys.Language)];
            }

            // An unnamed, unscoped style inherits the package default of the Header
            // type. The default itself and defaultStyle are excluded.
            if (!style.ContainsKey<String>(Keys.Title) && style.Scope == null)
            {
                IXmlNode xslelem = node;
                if (HasStyle(SectionKind.Header, xslelem) && !ReferenceEquals(style, FindStyle(SectionKind.Header, xslelem))
                     && !ReferenceEquals(style, defaultStyle))
                {
                    style.Base = FindStyle(SectionKind.Header, xslelem);
                }
            }
        }

        private void ReadTabStops(DocumentElement2 element, Style style)
        {
            // Capacity is the full child count, but only children with NameId 5305 become tab
            // stops; other children are skipped.
            TabStopCollection tabs = new TabStopCollection(element.Children3.Count);
            TabStop tab;
            foreach (DocumentElement2 node in element.Children3)
            {
                if (node.NameId == 5305)
                {
                    tab = new TabStop();
                    if (node.Attributes[486543349] != null)
                    {
                        // Position is kept in raw units, unlike the lengths ReadTextStyle divides
                        // by 20. Missing attributes leave TabStop's own values.
                        tab.Position = ((NumberAttribute)node.Attributes[486543349]).Number;
                    }

                    if (node.Attributes[486545120] != null)
                    {
                        tab.Alignment = (Spacing)node.Attributes[486545120].Type;
                    }

                    if (node.Attributes[486542238] != null)
                    {
                        tab.Leader = (Justification)node.Attributes[486542238].Type;
                    }

                    tabs.Add(tab);
                }
            }

            // Any earlier Items value on this style is replaced by the new collection.
            style.Set<TabStopCollection>(Keys.Items, tabs);
        }

        /// <summary>
        /// Reads the numbering reference (list and level) of a paragraph.
        /// </summary>
        /// <param name="node"> Numbering node </param>
        /// <param name="style"> Style </param>
        public void ReadSpacing(DocumentElement2 node, Style style)
        {
            double result;
            foreach (DocumentElement2 pis in node.Children3)
            {
                switch (pis.Name.LocalName.Code)
                {
                    // These two values form the numbering reference InsertColumnContent reads:
                    // ColumnSpan is the key into formatter.Columns.Instances and Columns is the
                    // level index. Columns is set only when the length is a number.
                    case 2646:
                        result = pis.GetLength(486545120);
                        if (!Double.IsNaN(result))
                        {
                            style.Set<int>(Keys.Columns, (int)result);
                        }
                        break;

                    case 3684:
                        // ColumnSpan is truncated to int without a NaN check.
                        style.Set<int>(Keys.ColumnSpan, (int)pis.GetLength(486545120));
                        break;
                }
            }
        }

        private bool ReadFlag(IXmlNode node)
        {
            // An element without a value attribute counts as on. With one present, only Type 4 is
            // on and every other value is off, and the attribute must be an IdentifierAttribute
            // for the cast.
            return (node.Attributes[486545120] == null ||
               ((IdentifierAttribute)node.
              Attributes[486545120]).Type == 4);
        }

        /// <summary>
        /// Gets a color from a color attribute.
        /// </summary>
        /// <param name="node"> A document node </param>
        /// <param name="attribute"> Attribute </param>
        /// <returns> Color </returns>
        public ColorValue ReadColor(IXmlNode node, int attribute)
        {
            if (node.Attributes[attribute] == null)
            {
                // A missing attribute gives white.
                return new ColorValue(SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d });
            }
            else if (node.
               Attributes[attribute].
               Type != 1)
            {
                return
                  ((ColorAttribute)node.Attributes[attribute]).Color;
            }

            // Type 1 gives a ContrastColor with three zero components rather than the attribute's
            // own color.
            return
                new ContrastColor(SRgbColorSpace.Instance, new double[3]);
        }

        /// <summary>
        /// Fills style with run properties.
        /// </summary>
        /// <param name="node"> Run properties node </param>
        /// <param name="style"> Style </param>
        public void ReadRunProperties(IXmlNode node, Style style)
        {
            double result;
            int visibility;
            double percent;
            // Each child must be a DocumentElement2. Later children that write the same key
            // replace earlier ones; for example, codes 2520 and 4753 both write Shade.
            foreach (DocumentElement2 pis in node.Children3)
            {
                switch (pis.Name.LocalName.Code)
                {
                    case 4447:
                        ReadFontNames(style, pis);
                        break;

                    case 2603:
                        style.Set<bool>(Keys.Italic, ReadFlag(pis));
                        break;

                    case 361:
                        style.Set<bool>(Keys.Bold, ReadFlag(pis));
                        break;

                    case 5299:
                        {
                            // A NaN result leaves LineWidth unset; the inner break leaves the
                            // switch.
                            result = pis.GetLength(486545120);
                            if (Double.IsNaN(result))
                            {
                                break;
                            }

                            style.Set<double>(Keys.LineWidth, result);
                            break;
                        }

                    case 5016:
                        {
                            // Rotation, Radius and Position are stored even when GetLength returns
                            // NaN.
                            style.Set<double>(Keys.Rotation, pis.GetLength(486545120));
                            break;
                        }

                    case 2868:
                        {
                            style.Set<double>(Keys.Radius, pis.GetLength(486545120));
                            break;
                        }

                    case 4086:
                        {
                            style.Set<double>(Keys.Position, pis.GetLength(486545120));
                            break;
                        }

                    case 5701:
                        // A missing value attribute gives UnderlineStyle 12. Accent is stored as
                        // null, not left unset, when its attribute is missing.
                        style.Set<UnderlineStyle>(Keys.TextAlign, (UnderlineStyle)(pis.Attributes[486545120] == null ? 12 : ((IdentifierAttribute)pis.Attributes[486545120]).Type));
                        style.Set<ColorValue>(Keys.Accent, pis.Attributes[486540204] == null ? null : ((ColorAttribute)pis.Attributes[486540204]).Color);
                        break;

                    case 422:
                    {
                        // The single border read from this element is wrapped in an EdgeStyles,
                        // with nested false.
                        style.Set<EdgeStyles>(Keys.Borders, new EdgeStyles(ReadBorderSide((IXmlNode)pis)));

                        break;
                    }

                    case 4532:
                        {
                            style.Set<bool>(Keys.IsPreformatted, ReadFlag(pis));
                            break;
                        }

                    case 714:
                    {
                        style.Set<bool>(Keys.IsFloating, ReadFlag(pis));
                        break;
                    }

                    case 2520:
                    {
                        if (pis.Attributes[486545120] != null)
                        {
                            // ColorFromPreset maps the preset code to an sRGB triple, and a
                            // missing attribute leaves Shade unset.
                            style.Set<ColorValue>(Keys.Shade, ColorFromPreset((IdentifierAttribute)pis.Attributes[486545120]));
                        }

                        break;
                    }
                    case 940:
                        {
                            // The color comes from the value attribute itself: a missing attribute
                            // gives white and Type 1 gives a ContrastColor.
                            style.Set<ColorValue>(Keys.Color, ReadColor(pis, 486545120));
                            break;
                        }
                    case 4753:
                    {
                        style.Set<ColorValue>(Keys.Shade, ReadShading(pis));
                        break;
                    }

                    case 4530:
                    {
                        // The value attribute must be present. After the loop, the name becomes
                        // Scope only if it names a Body style that has already been read.
                        style.Set<string>(Keys.Language, pis.Attributes[486545120].ToString());
                        break;
                    }

                    case 4924:
                        {
                            style.Set<bool>(Keys.IsRepeated, ReadFlag(pis));
                            break;
                        }

                    case 2909:
                    {
                        if (pis.Attributes[486545120] != null)
                        {
                            style.Set<string>(Keys.Prefix, pis.Attributes[486545120].ToString());
                        }

                        if (pis.Attributes[486541004] != null)
                        {
                            style.Set<string>(Keys.Suffix, pis.Attributes[486541004].ToString());
                        }

                        break;
                    }

                    case 1718:
                    {
                        style.Set<bool>(Keys.IsInline, ReadFlag(pis));
                        break;
                    }

                    case 5901:
                    {
                        // A missing attribute gives 0. Like every value other than 2 and 3, it
                        // stores null explicitly, so the key exists but holds no value.
                        visibility =
                        pis.Attributes[486545120] == null
                        ? 0
                        : pis.Attributes[486545120].Type;

                        switch (visibility)
                        {
                            case 2:
                                style.Set<bool?>(Keys.IsEnabled, true);
                                break;
                            case 3:
                                style.Set<bool?>(Keys.IsEnabled, false);
                                break;
                            default:
                                style.Set<bool?>(Keys.IsEnabled, null);
                                break;
                        }
                        break;
                    }

                    case 5970:
                    {
                        percent = pis.GetLength(486545120);
                        // !(percent > 0) also rejects NaN, since every comparison with NaN is
                        // false. Zero and negative values are skipped as well.
                        if (!(percent > 0d))
                        {
                            break;
                        }
                        style.Set<double>(Keys.Percent, percent);

                        break;
                    }

                    case 5160:
                    {
                        style.Set<bool>(Keys.IsBlock, ReadFlag(pis));
                        break;
                    }

                    case 5877:
                    {
                        style.Set<bool>(Keys.Underline, ReadFlag(pis));
                        break;
                    }

                    default:
                        {
                            break;
                        }
                }
            }

            // Run styles take Scope only from a referenced Body style.
            if (style.Get<String>(Keys.Language) != null && styles.ContainsKey(style.Get<String>(Keys.Language))
                  && styles[style.Get<String>(Keys.Language)].Type == SectionKind.Body)
            {
                style.Scope = styles[style.Get<String>(Keys.Language)];
            }

            // This check tests Base rather than Scope, so a style that received a Scope above can
            // still take the Body package default.
            if (!style.ContainsKey<String>(Keys.Title) && style.Base == null)
            {
                IXmlNode xslelem = node;
                if (HasStyle(SectionKind.Body, xslelem) && !ReferenceEquals(style, FindStyle(SectionKind.Body, xslelem))
                    && !ReferenceEquals(style, defaultStyle))
                {
                    style.Base = FindStyle(SectionKind.Body, xslelem);
                }
            }

            // A run style of the Body type with no other base falls back to the
            // document defaults, except defaultStyle itself.
            if (style.Type == SectionKind.Body && style.Base == null && !ReferenceEquals(style, defaultStyle))
            {
                style.Base = defaultStyle;
            }
        }

        /// <summary>
        /// Maps preset codes to sRGB triples with components from 0 to 1. The attribute must not be
        /// null, and any unknown code gives white.
        /// </summary>
        public ColorValue ColorFromPreset(IdentifierAttribute color)
        {
            switch (color.Type)
            {
                case 16:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 1.0, 1.0, 0.0 });
                case 10:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 1.0, 0.0 });
                case 2:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 1.0, 1.0 });
                case 12:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 1.0, 0.0, 1.0 });
                case 1:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 0.0, 1.0 });
                case 14:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 1.0, 0.0, 0.0 });
                case 3:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 0.0, 0.5 });
                case 8:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.5, 0.0, 0.0 });
                case 11:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.25, 0.25, 0.25 });
                case 5:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.5, 0.5, 0.5 });
                case 6:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 0.5, 0.0 });
                case 7:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.5, 0.0, 0.5 });
                case 9:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.5, 0.5, 0.0 });
                case 17:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 0.0, 0.0 });
                case 4:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 0.0, 0.5, 0.5 });
                default:
                    return new ColorValue(SRgbColorSpace.Instance, new double[] { 1.0, 1.0, 1.0 });
            }
        }

        public void ReadFontNames(Style style, IXmlNode node)
        {
            // An explicit font in attribute 486539535 wins and skips every theme lookup.
            // Otherwise, when a theme was read, the four theme attributes set FontName, Note,
            // Alias and Uri.
            if (node.Attributes[486539535] != null)
            {
                style.Set<String>(Keys.FontName, ((StringAttribute)node.Attributes[486539535]).Value);
            }
            else if (listLabels != null)
            {
                SetThemeFont(style, node.Attributes[486539536], Keys.FontName);
                SetThemeFont(style, node.Attributes[486540455], Keys.Note);
                SetThemeFont(style, node.Attributes[486541006], Keys.Alias);
                SetThemeFont(style, node.Attributes[486541720], Keys.Uri);
            }

            // These explicit names are applied after the theme lookups, so each one replaces the
            // theme font for its key.
            if (node.Attributes[486541719] != null)
            {
                style.Set<String>(Keys.Uri, ((StringAttribute)node.Attributes[486541719]).Value);
            }

            if (node.Attributes[486540442] != null)
            {
                style.Set<String>(Keys.Note, ((StringAttribute)node.Attributes[486540442]).Value);
            }

            if (node.Attributes[486541004] != null)
            {
                style.Set<String>(Keys.Alias, ((StringAttribute)node.Attributes[486541004]).Value);
            }
        }

        private void SetThemeFont(Style style, IAttributeValue themeAttribute, Key<String> key)
        {
            if (themeAttribute != null)
            {
                // Types 4 and 7 pick the minor font and types 3 and 8 the major font. Any other
                // type or a null attribute leaves the key unchanged. listLabels must be non-null,
                // which ReadFontNames checks before calling.
                switch (themeAttribute.Type)
                {
                    case 4:
                    case 7:
                        style.Set<String>(key, listLabels.MinorFont.Text);
                        break;

                    case 3:
                    case 8:
                        style.Set<String>(key, listLabels.MajorFont.Text);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the document default paragraph and run properties.
        /// </summary>
        /// <param name="node"> Document defaults node </param>
        private void ReadDocumentDefaults(IXmlNode node)
        {
            // A new Style replaces any earlier defaults, so a second defaults element discards the
            // first. Styles that already point at the old object keep it until LinkStyles runs
            // again.
            defaultStyle = new Style();
            defaultStyle.Source = GetPackage(node);
            // Typed Document, so the Body fallback at the end of ReadRunProperties does not apply
            // to it. The ReferenceEquals checks in ReadTextStyle and ReadRunProperties also keep
            // defaultStyle from taking itself or a package default as Base.
            defaultStyle.Type = SectionKind.Document;

            foreach (IXmlNode child in node.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 4097:
                    {
                        if (child.Children3.Count > 0)
                        {
                            // Only the first grandchild is read, and the wrapper element's own
                            // attributes are not used.
                            ReadTextStyle(child.Children3[0], null, defaultStyle);
                        }

                        break;
                    }

                    case 4512:
                    {
                        if (child.Children3.Count > 0)
                        {
                            ReadRunProperties(child.Children3[0], defaultStyle);
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the list label content of a numbered paragraph.
        /// </summary>
        /// <param name="node"> Paragraph node </param>
        /// <param name="parent"> Paragraph content element </param>
        internal void InsertColumnContent(IXmlNode node, ContentElement parent)
        {
            // Nothing is inserted without a parent. The method also returns early when the
            // paragraph's numbering instance is unknown or its level is -1.
            if (parent == null)
            {
                return;
            }

            // The paragraph node must be a DocumentElement2 whose ElementStyle is already filled,
            // including the ColumnSpan and Columns keys that ReadSpacing sets.
            Style xslstyle = ((DocumentElement2)node).ElementStyle;
            Dictionary<int, NumberingInstance> ctparams = formatter.Columns.Instances;
            int cttid = xslstyle.Get<int>(Keys.ColumnSpan);

            if (!ctparams.ContainsKey(cttid))
            {
                return;
            }

            int cttpos = xslstyle.Get<int>(Keys.Columns);
            if (cttpos == -1)
            {
                return;
            }

            // Counters are keyed by the instance's ParentId when formatter.IsUnset() is true, and
            // by the instance id otherwise. Paragraphs that share a key therefore share one
            // counter.
            int callTemplate = formatter.IsUnset() ? ctparams[cttid].ParentId : cttid;

            Dictionary<int, LevelCounter> paramvalues = formatter.blockById;
            // Counters live in formatter.blockById and persist across calls, so paragraphs must be
            // handled in document order. An existing counter is advanced to this level, while a
            // new counter is created without AdvanceLevel.
            if (paramvalues.ContainsKey(callTemplate))
            {
                paramvalues[callTemplate].AdvanceLevel(cttpos);
            }
            else
            {
                paramvalues.Add(callTemplate, new LevelCounter(callTemplate));
            }

            // Builds synthetic nodes under the paragraph: a label container, a tab element with
            // processContentsElement set to 1, and a separator chosen by the level's Suffix.
            IXmlNode templateContent = new DocumentElement2(schemaLoader.appinfoType, node, node.Info);
            DocumentElement2 tabElement = new DocumentElement2(schemaLoader.keyType, templateContent, node.Info);
            tabElement.Attributes[schemaLoader.processContentsElement] = new NumberAttribute(1d);

            DocumentElement2 formattingObject;
            // Default gives a text node holding one space, First gives an empty text node, and
            // Even or any other value gives a second keyType element.
            switch (ctparams[cttid][cttpos].Suffix)
            {
                case PageKind.Default:
                    formattingObject = new TextElement(schemaLoader.annotationType, templateContent, node.Info, " ", ContentOptions.FontType.Regular);
                    break;

                case PageKind.First:
                    formattingObject = new TextElement(schemaLoader.annotationType, templateContent, node.Info, "", ContentOptions.FontType.Regular);
                    break;

                case PageKind.Even:
                default:
                    formattingObject = new DocumentElement2(schemaLoader.keyType, templateContent, node.Info);
                    break;
            }

            // The label text node carries the level, the instance and the shared counter, and is
            // the container's first child. Its text is resolved later, once the styles are
            // attached.
            FormattedTextElement param = new FormattedTextElement(cttpos, ctparams[cttid], paramvalues[callTemplate], schemaLoader.anyType, templateContent, node.Info, "", ContentOptions.FontType.Regular);
            templateContent.Children3.Add(param);
            // The level's paragraph style becomes the parent of the paragraph's own style, and the
            // paragraph style is then resolved.
            if (ctparams[cttid][cttpos] != null)
            {
                ((DocumentElement2)node).ElementStyle.Parent = ctparams[cttid][cttpos].Style;
                ((DocumentElement2)node).ElementStyle.Resolve();
            }

            ContentElement fo = new ContentElement(templateContent, formatter, parent, new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
            ContentElement ipparamcfo = new ContentElement(param, formatter, fo, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
            ContentElement tabContent = new ContentElement(tabElement, formatter, fo, new List<ContentElement>(), ElementKind.Break, ContentKind.Inline);
            // The separator's element kind is Break when its node has code 5305, otherwise Text.
            ContentElement fmobjfo = new ContentElement(formattingObject, formatter, fo, new List<ContentElement>(), formattingObject.Name.LocalName.Code == 5305 ? ElementKind.Break : ElementKind.Text, ContentKind.Inline);

            // The tab is attached to fo in every case; the label text is attached only when the
            // level has no picture bullet.
            tabContent.Attach(fo);

            // A PictureBulletId of -1 means there is no picture. Otherwise the raw element at that
            // id is built into fo once for each character of fo's current text, in place of the
            // label text.
            if (ctparams[cttid][cttpos].PictureBulletId != -1)
            {
                string text = formatter.GetNodeText(fo);
                for (int i = 0; i < text.Length; i++)
                {
                    IXmlNode elem = formatter.Columns.RawElements[ctparams[cttid][cttpos].PictureBulletId];
                    formatter.BuildNodes(elem, fo, (List<ContentElement>)fo.Children4, true);
                }
            }
            else
            {
                ipparamcfo.Attach(fo);
            }

            // A non-empty run style of the level is cloned onto the label, marked with
            // StopsCascade and tied to the label node.
            if (ctparams[cttid][cttpos] != null && ctparams[cttid][cttpos].RunStyle != null && ctparams[cttid][cttpos].RunStyle.Values.Count > 0)
            {
                param.ElementStyle = ctparams[cttid][cttpos].RunStyle.Clone();
                param.ElementStyle.StopsCascade = true;
                param.ElementStyle.Element = param;
            }

            // When the path finds a node, the container takes that node's style and its TextAlign
            // is set to None; when it finds nothing, the container keeps its own style.
            if (((DocumentElement2)node).SelectSingleNode(new int[] { 486543359, 486543774 }) != null)
            {
                ((DocumentElement2)templateContent).ElementStyle = ((DocumentElement2)node).SelectSingleNode(new int[] { 486543359, 486543774 }).ElementStyle;
                ((DocumentElement2)templateContent).ElementStyle.Set<UnderlineStyle>(Keys.TextAlign, UnderlineStyle.None);
            }

            // The label text is resolved only after the run style and the container style are in
            // place.
            param.ResolveText();

            // A level Prefix makes the container's style scoped to the named style, but only when
            // the container's first child has non-empty text. The name must be a key in styles, or
            // the indexer throws KeyNotFoundException.
            if (ctparams[cttid][cttpos] != null && ctparams[cttid][cttpos].Prefix != null && !string.IsNullOrEmpty(templateContent.Children3[0].ToString()))
            {
                ((DocumentElement2)templateContent).ElementStyle.Scope = styles[ctparams[cttid][cttpos].Prefix];
            }

            ((DocumentElement2)templateContent).ElementStyle.Resolve();
            // The two stops are added only when the level has a paragraph style. An existing Items
            // collection on the container style is reused; otherwise a new one with capacity 2 is
            // stored.
            if (ctparams[cttid][cttpos].Style != null)
            {
                Style sty = ((DocumentElement2)templateContent).ElementStyle;
                TabStopCollection tabs;
                if (sty.ContainsKey<TabStopCollection>(Keys.Items))
                {
                    tabs = sty.Get<TabStopCollection>(Keys.Items);
                    sty.Set<TabStopCollection>(Keys.Items, tabs);
                }
                else
                {
                    tabs = new TabStopCollection(2);
                    sty.Set<TabStopCollection>(Keys.Items, tabs);
                }

                double top;
                Spacing sloty = Spacing.Left;
                double bottomPos = double.NaN;
                // An indent on the paragraph wins over the level's, and then the label tab keeps
                // Left alignment. The level's Justification is used only when the level supplies
                // the indent.
                if (((DocumentElement2)node).ElementStyle.Values.ContainsKey(Keys.OffsetX.Id))
                {
                    // ReadTextStyle divided OffsetX and Spacing by 20, so multiplying by 20
                    // returns them to raw units.
                    top = ((DocumentElement2)node).ElementStyle.Get<double>(Keys.OffsetX) * 20;
                }
                else
                {
                    top = ctparams[cttid][cttpos].Style.Get<double>(Keys.OffsetX) * 20;
                    sloty = ctparams[cttid][cttpos].Justification;
                }

                // A paragraph Spacing sets the second stop to OffsetX minus Spacing, and a
                // paragraph Indent then moves both stops to OffsetX plus Indent. Example: level
                // OffsetX 36 and Spacing 18, with neither set on the paragraph, give stops at 720
                // (Left) and 360 (the level's Justification).
                if (((DocumentElement2)node).ElementStyle.Values.ContainsKey(Keys.Spacing.Id))
                {
                    top = ((DocumentElement2)node).ElementStyle.Get<double>(Keys.OffsetX) * 20;
                    bottomPos = top - ((DocumentElement2)node).ElementStyle.Get<double>(Keys.Spacing) * 20;
                }

                if (((DocumentElement2)node).ElementStyle.Values.ContainsKey(Keys.Indent.Id))
                {
                    top = ((DocumentElement2)node).ElementStyle.Get<double>(Keys.OffsetX) * 20;
                    top += ((DocumentElement2)node).ElementStyle.Get<double>(Keys.Indent) * 20;
                    bottomPos = top + 0;
                }

                if (double.IsNaN(bottomPos))
                {
                    bottomPos = top - ctparams[cttid][cttpos].Style.Get<double>(Keys.Spacing) * 20;
                }

                // tabs[0] is the stop just prepended, which is why IsDefault is set right after
                // each call. Sort runs last to put the stops in order.
                tabs.PrependTab(top, Spacing.Left);
                tabs[0].IsDefault = true;
                tabs.PrependTab(bottomPos, sloty);
                tabs[0].IsDefault = true;
                tabs.Sort();
            }

            List<ContentElement> nonpreceding = new List<ContentElement>();
            List<ContentElement> preceding = new List<ContentElement>();
            bool precedingxx = true;
            // Leading children whose source node is in namespace code 528 stay in front. From the
            // first child that is not, every remaining child goes after the label, even later ones
            // in that namespace. Example: [A528, B528, C, D528] becomes [A528, B528, fo, C, D528].
            foreach (ContentElement content in parent.Children4)
            {
                if (precedingxx && content.source != null && content.source.Name.Namespace.Code == 528)
                {
                    nonpreceding.Add(content);
                }
                else
                {
                    preceding.Add(content);
                    precedingxx = false;
                }
            }

            nonpreceding.Add(fo);
            parent.Children4.Clear();
            foreach (ContentElement content in nonpreceding)
            {
                parent.Children4.Add(content);
            }

            // The separator is attached only when some content follows the label.
            if (preceding.Count != 0)
            {
                fmobjfo.Attach(fo);
            }

            foreach (ContentElement content in preceding)
            {
                parent.Children4.Add(content);
            }
        }

        /// <summary>
        /// Reads the positioning properties of a style.
        /// </summary>
        /// <param name="node"> Properties node </param>
        /// <param name="style"> Style </param>
        internal void ReadPositionSettings(IXmlNode node, Style style)
        {
            // Code 908 and the two fixed offsets are truncated to int, with the offsets then
            // stored as double. Width and shift are divided by 20; for example, 2880 becomes 144.
            foreach (IXmlNode n in node.Children3)
            {
                switch (n.Name.LocalName.Code)
                {
                    case 908:
                    {
                        style.Set<int>(Keys.Classes, (int)((DocumentElement2)n).GetLength(486545120));
                        break;
                    }

                    case 2376:
                    {
                        style.Set<double>(Keys.FixedOffsetY, (int)((DocumentElement2)n).GetLength(486545120));
                        break;
                    }

                    case 2377:
                    {
                        style.Set<double>(Keys.FixedOffsetX, (int)((DocumentElement2)n).GetLength(486545120));
                        break;
                    }

                    case 710:
                    {
                        style.Set<bool>(Keys.IsBorderless, ReadFlag(n));
                        break;
                    }

                    case 5664:
                    {
                        style.Set<double>(Keys.ExplicitWidth, ((DocumentElement2)n).GetLength(486545120) / 20d);
                        if (n.Attributes[486541835] != null)
                        {
                            // A missing attribute leaves Direction unset while ExplicitWidth is
                            // still stored.
                            style.Set<Visibility>(Keys.Direction, (Visibility)n.Attributes[486541835].Type);
                        }

                        break;
                    }

                    case 5411:
                    {
                        style.Set<double>(Keys.Shift, ((DocumentElement2)n).GetLength(486545234) / 20d);
                        break;
                    }

                    case 5971:
                    {
                        style.Set<NumberAttribute>(Keys.SecondaryAttribute, ReadMeasure(n));
                        break;
                    }

                    case 5974:
                    {
                        style.Set<NumberAttribute>(Keys.PrimaryAttribute, ReadMeasure(n));
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Reads nested style declarations without replacing existing ones.
        /// </summary>
        /// <param name="node">Styles node</param>
        internal void ReadNamedStyles(IXmlNode node)
        {
            // Uses allowToSave false, so a name already in styles keeps its first declaration.
            // Only children with code 5203 are read.
            foreach (IXmlNode child in node.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 5203:
                    {
                        ReadStyle(child, false);
                        break;
                    }
                }
            }

            // LinkStyles re-links the whole table, including styles from ReadStyles. It resets
            // each Template and may replace a Base with defaultStyle.
            LinkStyles();
        }

        /// <summary>
        /// Results of ClassifyEdge. ReadBorderEdges maps each value to its own set of border keys,
        /// and Centre also covers styles that have no Caption.
        /// </summary>
        public enum Placement : int
        {
            Outermost = 0,
            Outer = 1,
            Inner = 2,
            Innermost = 3,
            Centre = 4,
        }
    }
}

/*
 * Converts fonts to OpenTypeCffFont objects by assembling font tables. Convert picks a path by
 * font.Kind. Type1 and multiple-master fonts get every table built from their own glyphs, metrics
 * and encoding. TrueType sources are reopened from font.Location, some tables are removed, and
 * glyf, loca, maxp and post are rebuilt. Some kinds are parsed or returned as they are, and the
 * rest throw. BuildTables routes each tag to one Build method and adds the result to the FontFile,
 * running the glyph and metric tables before the tables that reuse their maxima.
 */
using System;
using System.Drawing;
using System.Text;

namespace Dalronia.Fonts
{
    internal static class FontConverter {
 
        /// <summary>
        /// Stored as the trademark name record for every font built by BuildNameTable.
        /// </summary>
        static private String TrademarkNotice = "Please refer to the Copyright section for the font trademark attribution notices.";
  
        /// <summary>
        /// Converts each glyph outline in glyph-index order through CompactOutlineBuilder.
        /// maxContours and maxPoints are passed by reference so BuildOutline can update them, and
        /// BuildTables later hands them to BuildMaxProfile.
        /// </summary>
        static GlyphTable BuildGlyphTable(Font font, ref  int maxContours, ref int maxPoints) {
            GlyphTable table = new GlyphTable();
            for (int i = 0; i < font.GlyphCount; ++i) {
                table.AddGlyph(new CompactOutlineBuilder(font.GetOutline(i)).BuildOutline(ref maxContours, ref maxPoints));
            }
            return table;
        }

        static LocationTable BuildLocationTable() {
            return new LocationTable();
        }

        /// <summary>
        /// Only the glyph count and the two maxima vary per font; the instruction and composite
        /// limits are zeroed and the zone and storage counts are fixed.
        /// </summary>
        static MaxProfileTable BuildMaxProfile(int glyphCount, int maxContours, int maxPoints) {
            MaxProfileTable table = new MaxProfileTable();
            table.Version = 1.0;
            table.GlyphCount = glyphCount;
            table.MaxCompositePoints = table.MaxCompositeContours = table.MaxTwilightPoints = table.MaxFunctionDefs = table.MaxInstructionDefs = table.MaxStackElements = table.MaxSizeOfInstructions = table.MaxComponentElements = table.MaxComponentDepth = 0;
            table.MaxZones = 2;
            table.MaxStorage = 512;
            table.MaxPoints = maxPoints;
            table.MaxContours = maxContours;
            return table;
        }

        /// <summary>
        /// Glyph names are appended in glyph-index order, so name i belongs to glyph i as the
        /// encoding reports it.
        /// </summary>
        static PostTable BuildPostTable(Font font) {
            PostTable table = new PostTable();
            table.Version = 2.0;
            table.ItalicAngle = font.ItalicAngle;
            table.MaxMemType1 = table.MaxMemType42 = table.MinMemType1 = table.MinMemType42 = table.IsFixedPitch = 0;
            table.UnderlinePosition = font.UnderlinePosition;
            table.UnderlineThickness = font.UnderlineThickness;
            for (int i = 0; i < font.GlyphCount; ++i) {
                table.Names.Add(font.Encoding.GetName(i));
            }
            return table;
        }

        static HeadTable BuildHeadTable(Font font) {
            HeadTable table = new HeadTable();
            table.Version = 1.0;
            table.FontRevision = 1.0;
            table.MagicNumber = 0x5F0F3CF5;
            table.Flags = new HeadTable.FontFlags((1 << 12) + 3);
            table.UnitsPerEm = font.UnitsPerEm;
            // Created starts as the current time and is replaced by the source font's ModifiedDate
            // when the font is an IFontHolder; Modified is always the current time.
            table.Created = DateTime.Now;
            if (font is IFontHolder) {
                table.Created = (font as IFontHolder).Font2.ModifiedDate;
            }
            table.Modified = DateTime.Now;
            table.XMin = font.FontBBox.Left;
            table.YMin = font.FontBBox.Top;
            table.XMax = font.FontBBox.Right;
            table.YMax = font.FontBBox.Bottom;

            // MacStyle adds 1 for a weight of 700 or more and 2 for italic or oblique. For
            // example, weight 700 italic gives 3 and weight 400 oblique gives 2.
            int style = 0;
            if (font.Weight >= 700) {
                style += 1;
            }
            if (font.Style == FontStyle.Italic ||
                font.Style == FontStyle.Oblique) {
                style += 2;
            }
            table.MacStyle = style;
            table.LowestRecPpem = 9;
            table.FontDirectionHint = 2;
            table.IndexToLocFormat = 0;
            table.GlyphDataFormat = 0;
            return (table);
        }

        /// <summary>
        /// Fills one width and one left side bearing per glyph and, through the ref parameters, the
        /// extremes that BuildHorizontalHeader needs. A glyph 600 wide with box left 50 and right
        /// 550 has left bearing 50, right bearing 600 − 550 = 50 and extent 550.
        /// </summary>
        static MetricsTable BuildMetricsTable(Font font, ref int maxAdvance, ref int minLeftBearing, ref int minRightBearing, ref int maxExtent) {
            MetricsTable list = new MetricsTable(font.GlyphCount);
            maxAdvance = 0;
            // The minimums start at Int32.MaxValue so that the first glyph always replaces them;
            // with zero glyphs they stay there and are reset to 0 below.
            minLeftBearing = Int32.MaxValue;
            minRightBearing = Int32.MaxValue;
            maxExtent = 0;

            for (int i = 0; i < font.GlyphCount; ++i) {
                int width = font.Width(i);
                int left, right;
                Rectangle box = font.BBox(i);
                left = box.Left;
                right = width - font.BBox(i).Right;

                maxAdvance = Math.Max(maxAdvance, width);
                minLeftBearing = Math.Min(minLeftBearing, left);
                minRightBearing = Math.Min(minRightBearing, right);
                maxExtent = Math.Max(maxExtent, font.BBox(i).Right);

                list.Widths.Add(width);
                list.LeftSideBearings.Add(left);
            }

            if (minLeftBearing == Int32.MaxValue) {
                minLeftBearing = 0;
            }
            if (minRightBearing == Int32.MaxValue) {
                minRightBearing = 0;
            }
            return list;
        }

        /// <summary>
        /// Takes the four extremes computed by BuildMetricsTable, so within BuildTables it gets
        /// zeros unless HMTX was built earlier in the same call.
        /// </summary>
        static HorizontalHeader BuildHorizontalHeader(Font font, int maxAdvance, int minLeftBearing, int minRightBearing, int maxExtent) {
            return new HorizontalHeader() {
                Version = 1.0,
                Ascent = font.Ascent,
                Descent = font.Descent,
                LineGap = font.ObjectNumber,
                AdvanceWidthMax = maxAdvance,
                MinLeftSideBearing = minLeftBearing,
                MinRightSideBearing = minRightBearing,
                XMaxExtent = maxExtent,
                CaretSlopeRise = 1,
                CaretSlopeRun = 0,
                CaretOffset = 0,
                MetricDataFormat = 0
            };
        }

        static FontHeader BuildFontHeader(Font font) {
            FontHeader header = new FontHeader();
            header.Version = 2.0;
            int averageWidth;

            // Average width: the 27 names are looked up in order, and the loop stops at the first
            // one the encoding lacks. If all are found, each width is multiplied by its entry in
            // the parallel weight array and the sum is divided by 1000. Otherwise the result is
            // the plain mean of the widths found before the stop, or 0 if the first name is
            // missing. For example, if 'c' is missing the result is (width(a) + width(b)) / 2.
            String[] style = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z", "space" };
            int[] weight = { 64, 14, 27, 35, 100, 20, 14, 42, 63, 3, 6, 35, 20, 56, 56, 17, 4, 49, 56, 71, 31, 10, 18, 3, 18, 2, 166};
            int count = 0;
            int totalWidth = 0;
            int totalPerc = 0;
            int j;
            for (j=0; j<style.Length; j++) {
                String name = style[j];
                int ball = font.Encoding.GlyphIndexByName(name);
                if (ball == -1) {
                    break;
                }
                ++count;
                totalWidth += font.Width(ball);
                totalPerc += weight[j] * font.Width(ball);
            }
            if (count == style.Length) {
                averageWidth = totalPerc / 1000;
            } else {
                averageWidth = count > 0 ? (totalWidth / count) : 0;
            }
            header.FontRevision = averageWidth;
            header.UnitsPerEm = font.Weight;
            header.MacStyle = FontStretch.PercentageToIndex(font.Stretch);
            header.Format = font.Flags;
            header.Metrics = font.Metrics;
            header.LowestRecPpem = 0;
            header.Signature = new PanoseData(font);
            header.Checksums = Encoding.GetCoverageBits(font.Encoding);
            header.Vendor = new FontHeader.VendorInfo(CommonUtilities.StringToBytes("EXMP"));
            // Selection sets bit 5 for a weight of 700 or more and bit 0 for a negative italic
            // angle. If neither bit is set, a Normal style at exactly weight 400 gets 0x40
            // instead. A bold font with a negative angle therefore gives 0x21.
            int selection = 0;
            if (font.Weight >= 700) {
                selection |= 1 << 5;
            }
            if (font.ItalicAngle < 0.0) {
                selection |= (1 << 0);
            }
            if (selection == 0 && font.Style == FontStyle.Normal && font.Weight == 400) {
                selection = 0x40;
            }
            header.GlyphCount = selection;

            // The minimum skips code zero, but zero still counts toward the maximum. With no
            // nonzero code, the minimum falls back from Int32.MaxValue to 0.
            int firstChar = Int32.MaxValue;
            int lastChar = 0;
            foreach (int code in font.Encoding.CodePoints) {
                if (code != 0) {
                    firstChar = Math.Min(firstChar, code);
                }
                lastChar = Math.Max(lastChar, code);
            }
            if (firstChar == Int32.MaxValue) {
                firstChar = 0;
            }
            header.MaxPoints = firstChar;
            header.MaxContours = lastChar;
            Rectangle rectangle = font.FontBBox;
            // Scales the box's Bottom to the em with integer arithmetic. Box Top -200, Bottom 800
            // and 1000 units per em give 800 * 1000 / 1000 = 800, and the next line stores 800 -
            // 1000 = -200.
            int typoAscent = rectangle.Bottom * font.UnitsPerEm / (font.FontBBox.Bottom - font.FontBBox.Top);
            header.MaxTwilightPoints = typoAscent;
            header.MaxStorage = typoAscent - font.UnitsPerEm;
            // Takes 7.5 percent of the em, truncated, so 1000 units per em gives 75.
            header.MaxFunctionDefs = (int)(0.075 * font.UnitsPerEm);

            header.MaxInstructionDefs = font.Ascent;
            header.MaxStackElements = Math.Abs(font.Descent);

            header.ExtraChecksums = new uint[] { 0x60, 0x3F, 0x1, 255, 255, 255, 0x0, 0x0 };

            header.MaxCompositePoints = font.XHeight;
            header.MaxCompositeContours = font.CapHeight;
            header.MaxZones = 32;
            header.MaxStorageSlots = 32;
            header.MaxDepth = 0;
            return header;
        }

        /// <summary>
        /// Each name is added three times with the same id and value; the three records differ only
        /// in their first three constructor arguments.
        /// </summary>
        static void AddName(NamingTable name, NamingTable.NameId id, String value) {
            name.NameRecords.Add(new NamingTable.NameRecord(0, 3, 0, id, value));
            name.NameRecords.Add(new NamingTable.NameRecord(1, 0, 0, id, value));
            name.NameRecords.Add(new NamingTable.NameRecord(3, 1, 1033, id, value));
        }
        
        static NamingTable BuildNameTable(Font font) {
            NamingTable table = new NamingTable();
            table.Version = 0.0;
            AddName(table, NamingTable.NameId.Copyright, font.Notice);

            String family = font.FontFamily;
            // Family names longer than 31 characters are cut to their first 31.
            if (family.Length > 31) {
                family = family.Substring(0, 31);
            }
            AddName(table, NamingTable.NameId.FontFamily, family);

            // Weight decides first: 300 or less gives Light, 800 or more Black, 600 to 799 Bold,
            // and anything else nothing. A negative italic angle then adds Italic. Weight 700 with
            // angle -12 gives 'Bold Italic', and weight 400 with angle 0 gives 'Regular'.
            String subfamily = null;
            if (font.Weight <= 300) {
                subfamily = "Light";
            } else if (font.Weight >= 800) {
                subfamily = "Black";
            } else if (font.Weight >= 600) {
                subfamily = "Bold";
            }

            if (font.ItalicAngle < 0.0) {
                if (subfamily != null) {
                    subfamily += " Italic";
                } else {
                    subfamily = "Italic";
                }
            }
            if (subfamily == null) {
                subfamily = "Regular";
            }
            AddName(table, NamingTable.NameId.SubfamilyName, subfamily);
            AddName(table, NamingTable.NameId.UniqueId, "1.01 : " + font.FontName);
            AddName(table, NamingTable.NameId.FullName, font.FontName);
            AddName(table, NamingTable.NameId.Version, font.Version);
            AddName(table, NamingTable.NameId.PostScriptName, font.PostScriptName);
            AddName(table, NamingTable.NameId.Trademark, FontConverter.TrademarkNotice);
            return table;
        }

        /// <summary>
        /// Builds two subtables. The (3,1) one maps each glyph index to the code point at the same
        /// position in the encoding. The (1,0) byte subtable covers codes 0 to 255 through
        /// GlyphIndexByCode.
        /// </summary>
        static CmapTable BuildCmapTable(Font font) {
            CmapTable table = new CmapTable();
            table.Version = 0.0;
            CmapFormat4Subtable unicode = new CmapFormat4Subtable(3, 1);
            int i;
            for (i = 0; i < font.GlyphCount; ++i) {
                unicode.Add(i, font.Encoding.CodePoints[i]);
            }
            table.AddSubtable(CmapTable.MakeKey(3,1), unicode);
            ByteCmapSubtable mac = new ByteCmapSubtable(1, 0);
            for (int j = 0; j < 256; ++j) {
                mac.Add(font.Encoding.GlyphIndexByCode(j), j);
            }
            table.AddSubtable(CmapTable.MakeKey(1,0), mac);
            return table;
        }

        static void RemoveTables(FontFile file, params CffOperator[] tables) {
            foreach (CffOperator tag in tables) {
                file.RemoveTable(tag);
            }
        }

        /// <summary>
        /// These are shared accumulators: Glyf fills maxContours and maxPoints for Maxp, and HMTX
        /// fills the four extremes for HHEA, so both must run before the tables that read them.
        /// </summary>
        static void BuildTables(FontFile file, Font font, params CffOperator[] tables) {
            int maxContours = 0;
            int maxPoints = 0;
            int maxAdvance = 0;
            int minLeftBearing = 0;
            int minRightBearing = 0;
            int maxExtent = 0;
            int front = 0;
            int i;
            // Swaps Glyf and HMTX to the front of the tag array in place, and the displaced tags
            // take the vacated positions. Cmap, Head, HHEA, HMTX, Maxp, Name, Os_2, Post, Glyf,
            // Loca becomes HMTX, Glyf, HHEA, Cmap, Maxp, Name, Os_2, Post, Head, Loca.
            for (i = 0; i < tables.Length; ++i) {
                if (tables[i] == CffOperator.Glyf) {
                    tables[i] = tables[front];
                    tables[front] = CffOperator.Glyf;
                    ++front;
                } else if (tables[i] == CffOperator.HMTX) {
                    tables[i] = tables[front];
                    tables[front] = CffOperator.HMTX;
                    ++front;
                }
            }
            IFontWriter table;
            foreach (CffOperator tag in tables) {
                table = null;
                // A tag with no case leaves table null, so nothing is added for it.
                switch (tag) {
                    case CffOperator.Glyf: {
                            table = BuildGlyphTable(font, ref maxContours, ref maxPoints);
                            break;
                        }
                    case CffOperator.Loca: {
                            table = BuildLocationTable();
                            break;
                        }
                    case CffOperator.Maxp: {
                            table = BuildMaxProfile(font.GlyphCount, maxContours, maxPoints);
                            break;
                        }
                    case CffOperator.Post: {
                            table = BuildPostTable(font);
                            break;
                        }
                    case CffOperator.Head: {
                            table = BuildHeadTable(font);
                            break;
                        }
                    case CffOperator.HMTX: {
                            table = BuildMetricsTable(font, ref maxAdvance, ref minLeftBearing, ref minRightBearing, ref maxExtent);
                            break;
                        }
                    case CffOperator.HHEA: {
                            table = BuildHorizontalHeader(font, maxAdvance, minLeftBearing, minRightBearing, maxExtent);
                            break;
                        }
                    case CffOperator.Os_2: {
                            table = BuildFontHeader(font);
                            break;
                        }
                    case CffOperator.Name: {
                            table = BuildNameTable(font);
                            break;
                        }
                    case CffOperator.Cmap: {
                            table = BuildCmapTable(font);
                            break;
                        }
                }
                if (table != null) {
                    file.AddTable(tag, table);
                }
            }
        }


        /// <summary>
        /// Returns null only when the chosen path leaves file null. An OpenTypeFont kind is
        /// returned directly through as, which gives null if the object is not an OpenTypeCffFont.
        /// </summary>
        public static OpenTypeCffFont Convert(Font font) {
            FontFile file = null;
            switch (font.Kind) {
                case CidFontKind.Type1Font:
                case CidFontKind.PSMultipleMasterFont: {
                        FontFile created = new FontFile();
                        // Every table is built from the font's own data; BuildTables reorders
                        // these tags so that HMTX and Glyf run first.
                        BuildTables(created, font, CffOperator.Cmap, CffOperator.Head, CffOperator.HHEA, CffOperator.HMTX, CffOperator.Maxp, CffOperator.Name, CffOperator.Os_2, CffOperator.Post, CffOperator.Glyf, CffOperator.Loca);
                        file = created;
                        break;
                    }
                case CidFontKind.Type3Font: {
                        throw new Exception("Can not convert Type3 Fonts");
                    }
                case CidFontKind.TrueTypeFont: {
                        // Reopens the source from font.Location and drops Maxp, Post, Cvt, Fpgm,
                        // Prep and HDMX. It rebuilds glyf, loca, maxp and post from the font's
                        // outlines, then closes the source once the FontFile has been taken from
                        // it.
                        CIDFontType0 source = new CIDFontType0(font.Location.OpenRead(), font.Location);
                        file = source.Font2;
                        RemoveTables(file, CffOperator.Maxp, CffOperator.Post, CffOperator.Cvt, CffOperator.Fpgm, CffOperator.Prep, CffOperator.HDMX);
                        BuildTables(file, font, CffOperator.Glyf, CffOperator.Loca, CffOperator.Maxp, CffOperator.Post);
                        source.CffFont.Close();
                        break;
                    }
                case CidFontKind.OpenTypeTT: {
                        // OpenType TrueType fonts are taken as parsed, with no tables rebuilt.
                        CffFontParser parser = new CffFontParser(font.Location.OpenRead(), font.Location);
                        file = parser.Font2;
                        break;
                    }
                case CidFontKind.SyntheticFont: {
                        throw new Exception("Can not convert Pseudo Fonts");
                    }
                case CidFontKind.OpenTypeFont: {
                        return font as OpenTypeCffFont;
                    }
                case CidFontKind.CIDFontType2: {
                        throw new Exception("Can not convert CIDFontType2 Fonts");
                    }
                default: {
                        throw new Exception("Unknown font type");
                    }
            }
            OpenTypeCffFont result = null;
            if (file != null) {
                result = new OpenTypeCffFont(file, font.Location);
                result.UsedCodes = font.UsedCodes;
            }
            return result;
        }
    }
}

/*
 * Builds the print settings for one sheet from parsed XML nodes: margins, paper size and
 * orientation, copies, fit-to-page counts, print scale, manual page breaks and header/footer
 * content. The constructor does all the work in one pass. It reads the margins, then the paper
 * settings, then derives a scale from the TableLayout's row heights and column widths when
 * fit-to-page is requested, and finally builds ScaledMargins from that scale. Header/footer text
 * codes are turned into XML run markup by ParseFormat and RecordFormat, written to HFStream, and
 * parsed back with the supplied parser. The get-only properties then expose the results.
 */
namespace Dalronia.Charting.Formatting
{
    using System;
    using System.Collections.Generic;
    using System.IO;


    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    using Dalronia.IO;
    using Dalronia.Publishing;

    
    internal class PageSetup
    { 
        /// <summary>
        /// Margins from the source node, each multiplied by 72, or all zero when no margin node is
        /// given.
        /// </summary>
        readonly Thickness PageMargins;
        readonly double FooterOffset = 0;
        readonly double HeaderOffset = 0;
        /// <summary>
        /// For fitHeight and fitWidth, -1 means not set; 0 is a real value handled by the
        /// single-axis scale branches in the constructor.
        /// </summary>
        readonly int fitHeight;
        readonly int fitWidth;
        /// <summary>
        /// NaN means no scale applies. Otherwise it is a source scale between 10 and 400, or a
        /// computed scale clamped to between 10 and 100.
        /// </summary>
        readonly double scaling;
        readonly Thickness ContentPage;
        readonly int copies;
        readonly int orientation;
        /// <summary>
        /// Not readonly because WriteStream replaces the caller's node with the tree reparsed from
        /// HFStream.
        /// </summary>
        IXmlNode HFNode;
        /// <summary>
        /// Always created in the constructor; it stays empty when no header/footer node is given.
        /// </summary>
        readonly MemoryStream HFStream;
        /// <summary>
        /// Sorted break indexes; the constructor leaves each list holding at least one entry.
        /// </summary>
        readonly List<int> columnBreaks = new List<int>();
        readonly List<int> rowBreaks = new List<int>();
        

        /// <summary>
        /// PM, WS, PS, HF, colB and rowB may each be null and then fall back to defaults. SA is
        /// used on every path. The parser is only used when HF is present.
        /// </summary>
        public PageSetup(TableLayout SA, IXmlNode WS, IXmlNode PM, IXmlNode PS, IXmlNode HF, IXmlNode colB, IXmlNode rowB, XmlTreeParser parser)
        {
            int left, right, top, bottom;

            if (PM != null)
            {
                // Each margin attribute is optional: a missing or non-numeric one yields 0, and a
                // present one is multiplied by 72, so 0.75 becomes 54.
                NumberAttribute left1 = PM.Attributes.Get(2990) as NumberAttribute;
                NumberAttribute right1 = PM.Attributes.Get(4455) as NumberAttribute;
                NumberAttribute top1 = PM.Attributes.Get(5613) as NumberAttribute;
                NumberAttribute bottom1 = PM.Attributes.Get(618) as NumberAttribute;

                NumberAttribute header = PM.Attributes.Get(2469) as NumberAttribute;
                NumberAttribute footer = PM.Attributes.Get(2225) as NumberAttribute;

                PageMargins = new Thickness();
                PageMargins[Side.Left] = left1 != null ? left1.Number * 72 : 0;
                PageMargins[Side.Right] = right1 != null ? right1.Number * 72 : 0;
                PageMargins[Side.Top] = top1 != null ? top1.Number * 72 : 0;
                PageMargins[Side.Bottom] = bottom1 != null ? bottom1.Number * 72 : 0;

                HeaderOffset = header != null ? header.Number * 72 : 0;
                FooterOffset = footer != null ? footer.Number * 72 : 0;
            }
            else
            {
                FooterOffset = HeaderOffset = 0;
                PageMargins = new Thickness(0, 0, 0, 0);
            }
            // WLS becomes true when an attribute on one child of WS has Type 1. It later forces a
            // one-by-one page fit when no fit values exist, and it discards any explicit scale.
            bool WLS = false;
            if (WS != null)
            {
                IXmlNode Outln = ((DocumentElement2)WS).FindChild(184553301);
                if (Outln != null)
                {
                    var attrName = Outln.Attributes[2104];
                    if (attrName != null && attrName.Type == 1)
                    {
                        WLS = true;
                    }
                }
            }

            if (PS != null)
            {
                var w = PS.Attributes[3834];
                bool portr = true;
                if (w != null && w.Type == 1)
                {
                    portr = false;
                }

                double paperHeight;
                double paperWidth;
                // Landscape swaps the two paper dimensions in the Page thickness.
                PaperSizes.GetPaperSize(PS.Attributes[3938] as NumberAttribute, out paperHeight, out paperWidth);

                Page = portr ? new Thickness(0, 0, paperWidth, paperHeight) : new Thickness(0, 0, paperHeight, paperWidth);

                // Copies are truncated to an int, so 2.7 gives 2; a missing, zero or negative
                // count gives 1.
                NumberAttribute cps = PS.Attributes[2089] as NumberAttribute;
                if (cps != null && cps.Number > 0)
                {
                    copies = (int)cps.Number;
                }
                else
                {
                    copies = 1;
                }

                // Orientation is the attribute's Type value as it stands, or 0 when absent.
                var OmL = PS.Attributes[3916];
                
                if (OmL != null)
                {
                    orientation = OmL.Type;
                }
                else
                {
                    orientation = 0;
                }

                NumberAttribute pth = PS.Attributes[2103] as NumberAttribute;
                // A fitHeight or fitWidth of zero is kept as it is. Below zero each one becomes
                // -1, meaning not set.
                if (pth == null || pth.Number < 0)
                {
                    fitHeight = -1;
                }
                else
                {
                    fitHeight = (int)pth.Number;
                }

                NumberAttribute ptw = PS.Attributes[2106] as NumberAttribute;
                if (ptw == null || ptw.Number < 0)
                {
                    fitWidth = -1;
                }
                else
                {
                    fitWidth = (int)ptw.Number;
                }

                // Zero pages in both directions carries no fit request, so both become unset.
                if (fitWidth == 0 && fitHeight == 0)
                {
                    fitWidth = fitHeight = -1;
                }

                // With no usable fit values and WLS set, the sheet is fitted to one page wide and
                // one page tall.
                if (fitWidth == -1 && fitHeight == -1)
                {
                    if (WLS)
                    {
                        fitWidth = fitHeight = 1;
                    }
                }

                NumberAttribute scale = PS.Attributes[4578] as NumberAttribute;
                
                // WLS always wins over an explicit scale. A scale of 5 or 500 is also dropped to
                // NaN, while 150 is kept.
                if (WLS || (scale == null || scale.Number < 10 || scale.Number > 400))
                {
                    this.scaling = double.NaN;
                }
                else
                {
                    this.scaling = scale.Number;
                }
            }
            else
            {
                // Without a page setup node, a fixed default page size is used with no scale, one
                // copy and no fit counts.
                this.Page = new Thickness(0, 0, 595.2755905511812, 841.8897637795276);
                this.scaling = double.NaN;
                orientation = 0;
                copies = 1;
                fitWidth = -1;
                fitHeight = -1;
            }
            bool HP = false;
            // w1 is the extent later compared with summed row heights, and h1 is the one compared
            // with summed column widths.
            double w1 = Page.GetSpan(Side.Bottom) - PageMargins.GetSpan(Side.Bottom);
            double h1 = Page.GetSpan(Side.Left) - PageMargins.GetSpan(Side.Left);

            SA.GetSpanBounds(out left, out right, out top, out bottom);

            // Growing the layout to the span's far corner keeps RowHeights[bottom] and
            // ColumnWidths[right] in range for the loops below.
            if (right > SA.LastColumn || bottom > SA.LastRow)
            {
                SA.EnsureCell(new CellCursor.CellAddress { Row = bottom, Column = right });
            }

            if (fitWidth >= 0 || fitHeight >= 0)
            {

                // Fit with width 0 and height unset scales by rows alone. For example, w1 = 700
                // and rows summing to 1000 give Truncate(70.0) = 70; a result of 100 or more means
                // no shrinking is needed, so it becomes NaN.
                if (fitWidth == 0 && fitHeight == -1)
                {
                    double dimRow = 0;
                    for (int j = top; j <= bottom; j++)
                    {
                        dimRow += SA.RowHeights[j];
                    }
                    this.scaling = Math.Truncate(w1 / dimRow * 100);
                    if (this.scaling >= 100)
                    {
                        this.scaling = double.NaN;
                    }
                }
                else if (fitWidth == -1 && fitHeight == 0)
                {
                    // Mirror of the row case, using column widths and h1.
                    double dimColumn = 0;
                    for (int i = left; i <= right; i++)
                    {
                        dimColumn += SA.ColumnWidths[i];
                    }
                    this.scaling = Math.Truncate(h1 / dimColumn * 100);
                    if (this.scaling >= 100)
                    {
                        this.scaling = double.NaN;
                    }
                }
                else
                {
                    // All other combinations fill an unset count with 1 and compute the scale with
                    // Calculate. The rows go first, and the columns can only keep or lower the
                    // scale the rows produced. HP records that a fit-to-pages calculation ran,
                    // which suppresses manual breaks below.
                    if (fitHeight == -1)
                        fitHeight = 1;
                    if (fitWidth == -1)
                        fitWidth = 1;
                    HP = true;
                    this.scaling = double.NaN;
                    if (fitHeight > 0)
                        Calculate(SA.RowHeights, w1, fitHeight, top, bottom, ref this.scaling);
                    if (fitWidth > 0)
                        Calculate(SA.ColumnWidths, h1, fitWidth, left, right, ref this.scaling);
                    // Fitting never enlarges, so a computed scale above 100 is capped at 100.
                    if (this.scaling > 100)
                        this.scaling = 100;
                }
            }

            if (!double.IsNaN(this.scaling))
            {
                // A computed scale is raised to at least 10, matching the lower limit applied to
                // source scales.
                if (this.scaling < 10)
                    this.scaling = 10;
                // At a scale of 100 these equal the plain right and bottom margins. A lower scale
                // subtracts the unscaled extent h1/scale*100 minus h1 (or the same with w1). For
                // example, h1 = 500, a right margin of 50 and a scale of 80 give 500 + 50 - 625 =
                // -75.
                double width = h1 + PageMargins[Side.Right] - h1 / this.scaling * 100;
                double height = w1 + PageMargins[Side.Bottom] - w1 / this.scaling * 100;
                ContentPage = new Thickness(PageMargins[Side.Left], height, width, PageMargins[Side.Top]);
            }
            else
            {
                ContentPage = PageMargins;
            }
            
            // Manual breaks are read only when the page count was not fixed by fit-to-pages.
            if (!HP)
            {
                if (colB != null)
                {
                    GetCoordsBreak(colB, this.columnBreaks);
                }
                if (rowB != null)
                {
                    GetCoordsBreak(rowB, this.rowBreaks);
                }
            }
            
            // An empty list gets int.MaxValue as a single sentinel, so consumers always find one
            // entry beyond any real row or column.
            if (this.columnBreaks.Count == 0)
                this.columnBreaks.Add(int.MaxValue);
          
            if (this.rowBreaks.Count == 0)
                this.rowBreaks.Add(int.MaxValue);

            this.HFNode = HF;
            HFStream = new MemoryStream();
            
            // RecordHeaderFooter must fill HFStream before WriteStream rewinds and parses it.
            if (HF != null)
            {
                RecordHeaderFooter(HF);
                WriteStream(parser);
            }
        }

        /// <summary>
        /// Rewinds HFStream and parses the generated header/footer XML with the caller's parser,
        /// replacing HFNode with the resulting root node.
        /// </summary>
        void WriteStream(XmlTreeParser parser)
        {
           
            if (HFStream != null)
            {
                HFStream.Position = 0;
               
                InputSource input = InputSource.Create(HFStream, "header-footer.xml", "text/xml", (InputSource)null, "header-footer", false, new UriResolver(false));
              
                ParseContext XML = parser.Parse(input, new Log());
                
                this.HFNode = XML.RootNode;

            }
          
        }
        /// <summary>
        /// Flags on HF decide which optional sections are kept. The odd flag enables the even
        /// header and footer, and the first flag enables the first-page ones. Each kept child's
        /// first child text is converted by ParseFormat and appended as raw markup inside one
        /// headerFooter element, and the result is written to HFStream.
        /// </summary>
        void RecordHeaderFooter(IXmlNode HFNode)
        {
            bool odd = false;
            bool first = false;

            var attrName = HFNode.Attributes[1525];
            if (attrName != null)
            {
                odd = attrName.Type == 1;
            }

            attrName = HFNode.Attributes[1524];
            if (attrName != null)
            {
                first = attrName.Type == 1;
            }

            XmlTextBuilder writer = new XmlTextBuilder();
            string str1 = "headerFooter";
            writer.WriteStartElement(str1);
            writer.WriteAttribute("xmlns", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");

            // Children with names other than the six listed are skipped without output.
            foreach (IXmlNode node in HFNode.Children3)
            {
                string Text = node.Children3[0].ToString();

                string name;
                if ((name = node.Name.ToString()) != null)
                {
                    switch (name)
                    {
                        case "oddHeader":
                            writer.WriteUnescaped(ParseFormat(Text, 3729).ToString());
                            break;
                        case "oddFooter":
                            writer.WriteUnescaped(ParseFormat(Text, 3728).ToString());
                            break;
                        case "evenHeader":
                            // continue here skips to the next child, which has the same effect as
                            // break since nothing follows the switch.
                            if (!odd)
                            {
                                continue;
                            }
                            writer.WriteUnescaped(ParseFormat(Text, 1896).ToString());
                            break;
                        case "evenFooter":
                            if (!odd)
                            {
                                continue;
                            }
                            writer.WriteUnescaped(ParseFormat(Text, 1895).ToString());
                            break;
                        case "firstHeader":
                            if (!first)
                            {
                                continue;
                            }
                            writer.WriteUnescaped(ParseFormat(Text, 2082).ToString());
                            break;
                        case "firstFooter":
                            if (first)
                            {
                                writer.WriteUnescaped(ParseFormat(Text, 2081).ToString());
                            }
                            break;
                    }
                }
            }
            writer.WriteEndElement(str1);

            // The writer is flushed but not disposed, which leaves HFStream open for WriteStream
            // to rewind and read.
            StreamWriter WR = new StreamWriter(HFStream);
            WR.Write(writer.ToString());
            WR.Flush();
        }
        /// <summary>
        /// Lowers scaling until each page-sized run of sizes fits within dimSheet. check is the
        /// average share per page, and x is how much unscaled content fits at the current scale.
        /// For example, with dimSheet 500, sizes [200,200,200,200], range 0..3 and dimBreak 2:
        /// check is 400. At j=1, c=400 gives scaling Truncate(125) = 125 and x=400, and at j=3 the
        /// same result is kept, so scaling ends at 125.
        /// </summary>
        static void Calculate(List<double> sizes, double dimSheet, int dimBreak, int start, int end, ref double scaling)
        {
            double dimBreakTemp = 0;
            for (int i = start; i <= end; i++)
            {
                dimBreakTemp += sizes[i];
            }
            double check = dimBreakTemp / dimBreak;
            double c = 0;
            double x = double.IsNaN(scaling) ? 0 : (dimSheet / scaling * 100);
            // The running sum walks the whole list from index 0, not just start..end; only the
            // per-page target uses the range.
            for (int j = 0; j < sizes.Count; j++)
            {
                c += sizes[j];
                if (c >= check && c >= x)
                {
                    // When the previous items already reached the target and fit at the current
                    // scale, a new page starts with the current item. Otherwise the scale is
                    // reduced so this chunk fits, and the next page starts empty.
                    if (c > x && c - sizes[j] >= check)
                    {
                        c = sizes[j];
                    }
                    else
                    {
                        scaling = Math.Truncate(dimSheet / c * 100);
                        c = 0;
                        x = dimSheet / scaling * 100;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the index of each child with the matching local name whose flag attribute has
        /// Type 1 and whose id is at least 1. An optional count attribute caps how many are taken.
        /// Duplicates are kept, and the list is sorted ascending at the end.
        /// </summary>
        static void GetCoordsBreak(IXmlNode Parent, List<int> coordBreaks)
        {
            NumberAttribute countBreak = Parent.Attributes[3231] as NumberAttribute;
            int countBreakF = int.MaxValue;

            if (countBreak != null)
            {
                countBreakF = (int)countBreak.Number;
            }

            foreach (IXmlNode node in Parent.Children3)
            {
                if (node.Name.LocalNameHash == 633)
                {
                    NumberAttribute id = node.Attributes[2615] as NumberAttribute;
                    var attr = node.Attributes[3228];
                    if (attr != null && attr.Type == 1 && id != null && id.Number >= 1)
                    {
                        coordBreaks.Add((int)id.Number);
                        // The cap is checked only right after an add, so a count of 0 never
                        // matches and imposes no limit.
                        if (coordBreaks.Count == countBreakF)
                        {
                            break;
                        }
                    }
                }
            }
            coordBreaks.Sort();
        }

        /// <summary>
        /// Converts an ampersand-coded header/footer string into three "si" sections for left,
        /// center and right. The formatting state carries over across section switches. Text that
        /// appears before any L, C or R code goes to the left builder but is written only if some
        /// piece marks that section.
        /// </summary>
        static XmlTextBuilder ParseFormat(string Format, int type)
        {
            XmlTextBuilder[] H = new XmlTextBuilder[3];
            for (int i = 0; i < 3; i++)
            {
                H[i] = new XmlTextBuilder();
                H[i].WriteStartElement("si");
            }
            H[0].WriteAttribute("horizontal", "left");
            H[1].WriteAttribute("horizontal", "center");
            H[2].WriteAttribute("horizontal", "right");
            bool[] row = new bool[3];
            int h = 0;
            int pointSize = 0;
            int underline = 0;
            bool superscript = false;
            bool subscript = false;
            bool shadow = false;
            string color = null;
            string FontName = null;
            string Style = null;
            // Splitting on "&" and dropping empty pieces makes each piece start with its code
            // character, followed by the text it applies to.
            string[] s = Format.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
            string end1 = string.Empty;
            int mid = 0, count = s.Length;
            string[] format1;
            for (int i = 0; i < count; i++)
            {
                // mid marks where the code ends in this piece; 0 means a one-character code, so
                // the text starts at index 1.
                mid = 0;
                char s1 = s[i][0];
                switch (s1)
                {
                    // L, C and R pick the builder for the following text and mark that section for
                    // output.
                    case 'L':
                        row[h = 0] = true;
                        break;
                    case 'C':
                        row[h = 1] = true;
                        break;
                    case 'R':
                        row[h = 2] = true;
                        break;
                    case 'B': Style = "Bold"; break;
                    case 'I': Style = "Italic"; break;
                    // The shadow toggle is written by RecordFormat as a "strike" element.
                    case 'S': shadow = !shadow; break;
                    // X and Y each clear the other, so a run never carries both vertical
                    // alignments.
                    case 'X': superscript = !superscript; subscript = false; break;
                    case 'Y': subscript = !subscript; superscript = false; break;
                    // U and E toggle single (1) and double (2) underline; switching between them
                    // replaces the previous kind.
                    case 'U': underline = underline == 1 ? 0 : 1; break;
                    case 'E': underline = underline == 2 ? 0 : 2; break;
                    // The six characters after K are the color, so text starts after index 6.
                    case 'K': color = s[i].Substring(1, mid = 6); break;
                    // A quoted piece holds "font,style". A font of "-" keeps no font name, and the
                    // text resumes after the closing quote.
                    case '"': format1 = s[i].Substring(1, (mid = s[i].IndexOf('"', 2)) - 1).Split(new char[] { ',' });
                        FontName = format1[0] == "-" ? null : format1[0];
                        Style = format1[1];
                        break;
                    case 'H':
                        break;
                    case 'O':
                        break;
                    default:
                        // A piece starting with a digit and holding a space sets the point size
                        // from the digits before the space; a failed parse leaves 0. A leading +
                        // or - is kept as text through the space. Any other code is kept as " &x
                        // ", so "Ppage" becomes " &P page".
                        if (char.IsNumber(s[i], 0) && s[i].IndexOf(' ') != -1)
                        {
                            int.TryParse(s[i].Substring(0, mid = s[i].IndexOf(' ')), out pointSize);
                        }
                        else if (s[i][0] == '+' || s[i][0] == '-')
                        {
                            end1 = " &" + s[i].Substring(0, mid = s[i].IndexOf(' '));
                        }
                        else
                        {
                            end1 = " &" + s[i][0] + " ";
                        }
                        break;
                }
                
                // For example, "&LLeft&CPage &P" writes "Left" to the left section, then "Page "
                // and " &P " to the center section.
                RecordFormat(end1 + s[i].Substring(mid + 1), FontName, Style, pointSize, color, underline, shadow, superscript, subscript, H[h]);
                end1 = string.Empty;
            }
            for (int i = 0; i < 3; i++)
            {
                H[i].WriteEndElement("si");
            }
            XmlTextBuilder fin = new XmlTextBuilder();
            string m = null;
            // These codes match the ones RecordHeaderFooter passes, so the element name equals the
            // source child's name.
            switch (type)
            {
                case 3729:
                    m = "oddHeader";
                    break;
                case 3728:
                    m = "oddFooter";
                    break;
                case 1896:
                    m = "evenHeader";
                    break;
                case 1895:
                    m = "evenFooter";
                    break;
                case 2082:
                    m = "firstHeader";
                    break;
                case 2081:
                    m = "firstFooter";
                    break;
            }
            fin.WriteStartElement(m);
            // Only marked sections are emitted, always in left, center, right order; a string with
            // no section code produces an empty element.
            for (int i = 0; i < 3; i++)
            {
                if (row[i])
                {
                    fin.WriteUnescaped(H[i].ToString());
                }
            }
            fin.WriteEndElement(m); 
            return fin;
        }

        /// <summary>
        /// Writes one run with its properties and text into the section builder; an empty string
        /// writes nothing. Only the styles "Bold", "Italic" and "Bold Italic" produce an element.
        /// </summary>
        static void RecordFormat(string str, string FontName, string Style, int pt, string color, int underline, bool shadow, bool superscript, bool subscript, XmlTextBuilder end)
        {
            if (str.Length > 0)
            {
                end.WriteStartElement("r"); 
                end.WriteStartElement("rPr"); 
                if (FontName != null)
                {
                    end.WriteStartElement("rFont");
                    end.WriteAttribute("val", FontName);
                    end.WriteEndElement("rFont"); 
                }
                if (Style != null)
                {
                    switch (Style)
                    {
                        case "Bold":
                            end.WriteStartElement("b");
                            end.WriteEndElement("b");
                            break;
                        case "Italic":
                            end.WriteStartElement("i");
                            end.WriteEndElement("i");
                            break;
                        case "Bold Italic":
                            end.WriteStartElement("bi");
                            end.WriteEndElement("bi");
                            break;
                    }
                }
                if (pt > 0)
                {
                    end.WriteStartElement("sz"); 
                    end.WriteAttribute("val", pt);
                    end.WriteEndElement("sz");
                }
                if (color != null)
                {
                    end.WriteStartElement("color"); 
                    // A sign at index 2 marks a theme color whose number is the first two
                    // characters, so "01+000" gives theme 1. Otherwise the six characters become
                    // an rgb value with "FF" in front, so "FF0000" gives "FFFF0000".
                    if (color[2] == '+' || color[2] == '-')
                    {
                        end.WriteAttribute("theme", int.Parse(color.Substring(0, 2))); 
                    }
                    else
                    {
                        end.WriteAttribute("rgb", "FF" + color); 
                    }
                    end.WriteEndElement("color"); 
                }
                if (underline > 0)
                {
                    end.WriteStartElement("u");
                    end.WriteAttribute("val", underline == 1 ? "single" : "double");
                    end.WriteEndElement("u");
                }
                if (shadow)
                {
                    end.WriteStartElement("strike");
                    end.WriteEndElement("strike");
                }
                if (superscript)
                {
                    end.WriteStartElement("vertAlign"); 
                    end.WriteAttribute("val", "superscript");
                    end.WriteEndElement("vertAlign");
                }
                if (subscript)
                {
                    end.WriteStartElement("vertAlign");
                    end.WriteAttribute("val", "subscript");
                    end.WriteEndElement("vertAlign");
                }
                end.WriteEndElement("rPr"); 
                end.WriteStartElement("t"); 
                end.Append(str); 
                end.WriteEndElement("t");
                end.WriteEndElement("r");
            }
        }

        /// <summary>
        /// Holds at least one entry; a lone int.MaxValue means no manual column breaks.
        /// </summary>
        public List<int> ColumnBreaks
        {
            get { return this.columnBreaks; }
        }
        
        public List<int> RowBreaks
        {
            get { return this.rowBreaks; }
        }
          
        public Thickness Page { get; private set; }

        public Thickness Margins
        {
            get { return PageMargins; }
        }

        public double HeaderMargin
        {
            get { return HeaderOffset; }
        }

        public double FooterMargin
        {
            get { return FooterOffset; }
        }

        /// <summary>
        /// NaN when no scale applies; otherwise the scale used for ScaledMargins.
        /// </summary>
        public double Scale
        {
            get { return this.scaling; }
        }

        public int FitWidth
        {
            get
            {
                return this.fitWidth;
            }
        }

        public int FitHeight
        {
            get
            {             
                return this.fitHeight;
            }
        }

        /// <summary>
        /// Null when no header/footer node was given. Otherwise it is the tree reparsed from the
        /// generated XML, not the node passed in.
        /// </summary>
        public IXmlNode HeaderFooter
        {
            get
            {
                return this.HFNode;
            }
        }

        public MemoryStream HeaderFooterStream
        {
            get { return this.HFStream; }
        }

        public int Copies
        {
            get
            {
                return copies;
            }
        }

        public int Orientation
        {
            get
            {
                return orientation;
            }
        }

        /// <summary>
        /// The plain margins when Scale is NaN; otherwise the margins adjusted by the scale as
        /// computed in the constructor.
        /// </summary>
        public Thickness ScaledMargins
        {
            get { return this.ContentPage; }
        }

    }
}

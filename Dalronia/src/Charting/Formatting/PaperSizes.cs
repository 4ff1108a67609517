using Dalronia.Xml.Attributes;

namespace Dalronia.Charting.Formatting
{
    /// <summary>
    /// Contains static functions to work with XSLX formats.
    /// </summary>
    internal static class PaperSizes
    {
        #region Public Static Methods

        /// <summary>
        /// Retrieve paper size, which is assigned to work sheet of Excel document.
        /// </summary>
        /// <param name="paperSize">Printer paper size</param>
        /// <param name="height">Height of paper</param>
        /// <param name="width">Width of paper</param>
        public static void GetPaperSize(NumberAttribute paperSize, out double height, out double width)
        {
            // A missing attribute means code 1 (Letter). Codes with no case, such as 48, 49 and
            // anything above 68, fall to the A4 default.
            int paperKind = paperSize == null ? 1 : (int)paperSize.Number;

            switch (paperKind)
            {
                case 1: // Letter paper (8.5 in. by 11 in.)
                    {
                        // 8.5 in is 612 pt and 11 in is 792 pt.
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(11);
                        break;
                    }
                case 2: // Letter small paper (8.5 in. by 11 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(11);
                        break;
                    }
                case 3: // Tabloid paper (11 in. by 17 in.)
                    {
                        width = InchesToPoints(11);
                        height = InchesToPoints(17);
                        break;
                    }
                case 4: // Ledger paper (17 in. by 11 in.)
                    {
                        // Width is larger than height here, so the page is landscape: 1224 by 792
                        // pt.
                        width = InchesToPoints(17);
                        height = InchesToPoints(11);
                        break;
                    }
                case 5: // Legal paper (8.5 in. by 14 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(14);
                        break;
                    }
                case 6: // Statement paper (5.5 in. by 8.5 in.)
                    {
                        width = InchesToPoints(5.5);
                        height = InchesToPoints(8.5);
                        break;
                    }
                case 7: // Executive paper (7.25 in. by 10.5 in.)
                    {
                        width = InchesToPoints(7.25);
                        height = InchesToPoints(10.5);
                        break;
                    }
                case 8: // A3 paper (297 mm by 420 mm)
                    {
                        width = MillimetersToPoints(297);
                        height = MillimetersToPoints(420);
                        break;
                    }
                case 9: // A4 paper (210 mm by 297 mm)
                    {
                        // 210 mm is about 595.28 pt and 297 mm about 841.89 pt.
                        width = MillimetersToPoints(210);
                        height = MillimetersToPoints(297);
                        break;
                    }
                case 10: // A4 small paper (210 mm by 297 mm)
                    {
                        width = MillimetersToPoints(210);
                        height = MillimetersToPoints(297);
                        break;
                    }
                case 11: // A5 paper (148 mm by 210 mm)
                    {
                        width = MillimetersToPoints(148);
                        height = MillimetersToPoints(210);
                        break;
                    }
                case 12: // B4 paper (250 mm by 353 mm)
                    {
                        width = MillimetersToPoints(250);
                        height = MillimetersToPoints(353);
                        break;
                    }
                case 13: // B5 paper (176 mm by 250 mm)
                    {
                        width = MillimetersToPoints(176);
                        height = MillimetersToPoints(250);
                        break;
                    }
                case 14: // Folio paper (8.5 in. by 13 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(13);
                        break;
                    }
                case 15: // Quarto paper (215 mm by 275 mm)
                    {
                        width = MillimetersToPoints(215);
                        height = MillimetersToPoints(275);
                        break;
                    }
                case 16: // Standard paper (10 in. by 14 in.)
                    {
                        width = InchesToPoints(10);
                        height = InchesToPoints(14);
                        break;
                    }
                case 17: // Standard paper (11 in. by 17 in.)
                    {
                        width = InchesToPoints(11);
                        height = InchesToPoints(17);
                        break;
                    }
                case 18: // Note paper (8.5 in. by 11 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(11);
                        break;
                    }
                case 19: // #9 envelope (3.875 in. by 8.875 in.)
                    {
                        // 3.875 in is 279 pt and 8.875 in is 639 pt.
                        width = InchesToPoints(3.875);
                        height = InchesToPoints(8.875);
                        break;
                    }
                case 20: // #10 envelope (4.125 in. by 9.5 in.)
                    {
                        width = InchesToPoints(4.125);
                        height = InchesToPoints(9.5);
                        break;
                    }
                case 21: // #11 envelope (4.5 in. by 10.375 in.)
                    {
                        width = InchesToPoints(4.5);
                        height = InchesToPoints(10.375);
                        break;
                    }
                case 22: // #12 envelope (4.75 in. by 11 in.)
                    {
                        width = InchesToPoints(4.75);
                        height = InchesToPoints(11);
                        break;
                    }
                case 23: // #14 envelope (5 in. by 11.5 in.)
                    {
                        width = InchesToPoints(5);
                        height = InchesToPoints(11.5);
                        break;
                    }
                case 24: // C paper (17 in. by 22 in.)
                    {
                        width = InchesToPoints(17);
                        height = InchesToPoints(22);
                        break;
                    }
                case 25: // D paper (22 in. by 34 in.)
                    {
                        width = InchesToPoints(22);
                        height = InchesToPoints(34);
                        break;
                    }
                case 26: // E paper (34 in. by 44 in.)
                    {
                        width = InchesToPoints(34);
                        height = InchesToPoints(44);
                        break;
                    }
                case 27: // DL envelope (110 mm by 220 mm)
                    {
                        width = MillimetersToPoints(110);
                        height = MillimetersToPoints(220);
                        break;
                    }
                case 28: // C5 envelope (162 mm by 229 mm)
                    {
                        width = MillimetersToPoints(162);
                        height = MillimetersToPoints(229);
                        break;
                    }
                case 29: // C3 envelope (324 mm by 458 mm)
                    {
                        width = MillimetersToPoints(324);
                        height = MillimetersToPoints(458);
                        break;
                    }
                case 30: // C4 envelope (229 mm by 324 mm)
                    {
                        width = MillimetersToPoints(229);
                        height = MillimetersToPoints(324);
                        break;
                    }
                case 31: // C6 envelope (114 mm by 162 mm)
                    {
                        width = MillimetersToPoints(114);
                        height = MillimetersToPoints(162);
                        break;
                    }
                case 32: // C65 envelope (114 mm by 229 mm)
                    {
                        width = MillimetersToPoints(114);
                        height = MillimetersToPoints(229);
                        break;
                    }
                case 33: // B4 envelope (250 mm by 353 mm)
                    {
                        width = MillimetersToPoints(250);
                        height = MillimetersToPoints(353);
                        break;
                    }
                case 34: // B5 envelope (176 mm by 250 mm)
                    {
                        width = MillimetersToPoints(176);
                        height = MillimetersToPoints(250);
                        break;
                    }
                case 35: // B6 envelope (176 mm by 125 mm)
                    {
                        // Width is larger than height: about 498.9 by 354.3 pt.
                        width = MillimetersToPoints(176);
                        height = MillimetersToPoints(125);
                        break;
                    }
                case 36: // Italy envelope (110 mm by 230 mm)
                    {
                        width = MillimetersToPoints(110);
                        height = MillimetersToPoints(230);
                        break;
                    }
                case 37: // Monarch envelope (3.875 in. by 7.5 in.).
                    {
                        width = InchesToPoints(3.875);
                        height = InchesToPoints(7.5);
                        break;
                    }
                case 38: // 6 3/4 envelope (3.625 in. by 6.5 in.).
                    {
                        width = InchesToPoints(3.625);
                        height = InchesToPoints(6.5);
                        break;
                    }
                case 39: // US standard fanfold (14.875 in. by 11 in.)
                    {
                        width = InchesToPoints(14.875);
                        height = InchesToPoints(11);
                        break;
                    }
                case 40: // German standard fanfold (8.5 in. by 12 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(12);
                        break;
                    }
                case 41: // German legal fanfold (8.5 in. by 13 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(13);
                        break;
                    }
                case 42: // ISO B4 (250 mm by 353 mm)
                    {
                        width = MillimetersToPoints(250);
                        height = MillimetersToPoints(353);
                        break;
                    }
                case 43: // Japanese postcard (200 mm by 148 mm)
                    {
                        // Width is larger than height: about 566.9 by 419.5 pt.
                        width = MillimetersToPoints(200);
                        height = MillimetersToPoints(148);
                        break;
                    }
                case 44: // 9 in. by 11 in.
                    {
                        width = InchesToPoints(9);
                        height = InchesToPoints(11);
                        break;
                    }
                case 45: // 10 in. by 11 in.
                    {
                        width = InchesToPoints(10);
                        height = InchesToPoints(11);
                        break;
                    }
                case 46: // 15 in. by 11 in.
                    {
                        width = InchesToPoints(15);
                        height = InchesToPoints(11);
                        break;
                    }
                case 47: // Envelope invite (220 mm by 220 mm)
                    {
                        width = MillimetersToPoints(220);
                        height = MillimetersToPoints(220);
                        break;
                    }
                case 50: // Letter extra paper (9.275 in. by 12 in.)
                    {
                        // 9.275 in is 667.8 pt and 12 in is 864 pt.
                        width = InchesToPoints(9.275);
                        height = InchesToPoints(12);
                        break;
                    }
                case 51: // Legal extra paper (9.275 in. by 15 in.)
                    {
                        width = InchesToPoints(9.275);
                        height = InchesToPoints(15);
                        break;
                    }
                case 52: // Tabloid extra paper (11.69 in. by 18 in.)
                    {
                        // 11.69 in is about 841.7 pt and 18 in is 1296 pt.
                        width = InchesToPoints(11.69);
                        height = InchesToPoints(18);
                        break;
                    }
                case 53: // A4 extra paper (236 mm by 322 mm)
                    {
                        width = MillimetersToPoints(236);
                        height = MillimetersToPoints(322);
                        break;
                    }
                case 54: // Letter transverse paper (8.275 in. by 11 in.)
                    {
                        width = InchesToPoints(8.275);
                        height = InchesToPoints(11);
                        break;
                    }
                case 55: // A4 transverse paper (210 mm by 297 mm)
                    {
                        width = MillimetersToPoints(210);
                        height = MillimetersToPoints(297);
                        break;
                    }
                case 56: // Letter transverse extra paper (9.275 in. by 12 in.)
                    {
                        width = InchesToPoints(9.275);
                        height = InchesToPoints(12);
                        break;
                    }
                case 57: // SuperA/SuperA/A4 paper (227 mm by 356 mm)
                    {
                        width = MillimetersToPoints(227);
                        height = MillimetersToPoints(356);
                        break;
                    }
                case 58: // SuperB/SuperB/A3 paper (305 mm by 487 mm)
                    {
                        width = MillimetersToPoints(305);
                        height = MillimetersToPoints(487);
                        break;
                    }
                case 59: // Letter plus paper (8.5 in. by 12.69 in.)
                    {
                        width = InchesToPoints(8.5);
                        height = InchesToPoints(12.69);
                        break;
                    }
                case 60: // A4 plus paper (210 mm by 330 mm)
                    {
                        width = MillimetersToPoints(210);
                        height = MillimetersToPoints(330);
                        break;
                    }
                case 61: // A5 transverse paper (148 mm by 210 mm)
                    {
                        width = MillimetersToPoints(148);
                        height = MillimetersToPoints(210);
                        break;
                    }
                case 62: // JIS B5 transverse paper (182 mm by 257 mm)
                    {
                        width = MillimetersToPoints(182);
                        height = MillimetersToPoints(257);
                        break;
                    }
                case 63: // A3 extra paper (322 mm by 445 mm)
                    {
                        width = MillimetersToPoints(322);
                        height = MillimetersToPoints(445);
                        break;
                    }
                case 64: // A5 extra paper (174 mm by 235 mm)
                    {
                        width = MillimetersToPoints(174);
                        height = MillimetersToPoints(235);
                        break;
                    }
                case 65: // ISO B5 extra paper (201 mm by 276 mm)
                    {
                        width = MillimetersToPoints(201);
                        height = MillimetersToPoints(276);
                        break;
                    }
                case 66: // A2 paper (420 mm by 594 mm)
                    {
                        // 420 mm is about 1190.55 pt and 594 mm about 1683.78 pt.
                        width = MillimetersToPoints(420);
                        height = MillimetersToPoints(594);
                        break;
                    }
                case 67: // A3 transverse paper (297 mm by 420 mm)
                    {
                        width = MillimetersToPoints(297);
                        height = MillimetersToPoints(420);
                        break;
                    }
                case 68: // A3 extra transverse paper (322 mm by 445 mm)
                    {
                        width = MillimetersToPoints(322);
                        height = MillimetersToPoints(445);
                        break;
                    }
                default: // A4 paper (210 mm by 297 mm)
                    {
                        // Same size as code 9, so unknown codes lay out as A4.
                        width = MillimetersToPoints(210);
                        height = MillimetersToPoints(297);
                        break;
                    }
            }
        }

        /// <summary>
        /// Converts millimeters to points.
        /// </summary>
        /// <param name="millimeters">Value in millimeters to convert</param>
        /// <returns>Value in points</returns>
        public static double MillimetersToPoints(double millimeters)
        {
            // 25.4 mm equals one inch, which is 72 pt: 25.4 mm gives 72 pt, and 100 mm gives about
            // 283.46 pt.
            return millimeters * 72.0 / 25.4;
        }

        /// <summary>
        /// Converts decimal inches to points.
        /// </summary>
        /// <param name="inches">Value in inches to convert</param>
        /// <returns>Value in points</returns>
        public static double InchesToPoints(double inches)
        {
            // One inch is 72 pt, so 0.5 in gives 36 pt.
            return inches * 72.0;
        }

        #endregion Public Static Methods
    }
}

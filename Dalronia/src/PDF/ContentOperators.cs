namespace Dalronia.PDF
{
    /// <summary> List with reserved operations</summary>
    internal class ContentOperators
    {
        #region Low-level

        /// <summary> Fill and stroke path using nonzero winding number rule</summary>
        public const string FillStroke = "B";
        /// <summary> Fill and stroke path using even - odd rule</summary>
        public const string FillStrokeEvenOdd = "B*";
        /// <summary> close, fill, and stroke path</summary>
        public const string CloseFillStroke = "b";
        /// <summary>(PDF 1.2) Begin marked-content sequence with property list</summary>
        public const string BeginMarkedContent = "BDC";
        /// <summary>Append curved segment to path (three control points)</summary>
        public const string CurveTo = "c";
        /// <summary>Close subpath</summary>
        public const string ClosePath = "h";
        /// <summary>Set line dash pattern</summary>
        public const string SetDash = "d";
        /// <summary>(PDF 1.2) Invoke named XObject</summary>
        public const string DoXObject = "Do";
        /// <summary>(PDF 1.2) End marked-content sequence</summary>
        public const string EndMarkedContent = "EMC";
        /// <summary>Fill path using nonzero winding number rule (obsolete)</summary>
        public const string FillPath = "F";
        /// <summary> Set color space for nonstroking operations</summary>
        public const string SetFillColorSpace = "cs";
        /// <summary> Fill path using nonzero winding number rule</summary>
        public const string Fill = "f";
        /// <summary>Fill path using even - odd rule </summary>
        public const string FillEvenOdd = "f*";
        /// <summary>Set cmyk color for nonstroking operations</summary>
        public const string SetCmykFill = "k";
        /// <summary>Set gray level for nonstroking operations</summary>
        public const string SetGrayFill = "g";
        /// <summary>Set RGB color for nonstroking operations</summary>
        public const string SetRgbFill = "rg";
        /// <summary>Set specified parameters in graphics state</summary>
        public const string SetGraphicsState = " gs";
        /// <summary>Append straight line segment to path</summary>
        public const string LineTo = "l";
        /// <summary>Set line cap style</summary>
        public const string SetLineCap = "J";
        /// <summary>Set line join style </summary>
        public const string SetLineJoin = "j";
        /// <summary>Set line width</summary>
        public const string SetLineWidth = "w";
        /// <summary>Set miter limit</summary>
        public const string SetMiterLimit = "M";
        /// <summary>Begin new subpath</summary>
        public const string MoveTo = "m";
        /// <summary>End path without filling or stroking</summary>
        public const string EndPath = "n";
        /// <summary>Save graphics state</summary>
        public const string SaveState = "q";
        /// <summary>Restore graphics state</summary>
        public const string RestoreState = "Q";
        /// <summary>Append rectangle to path</summary>
        public const string Rectangle = "re";
        /// <summary>Close and stroke path</summary>
        public const string CloseStrokePath = "s";
        /// <summary>Stroke path</summary>
        public const string StrokePath = "S";
        /// <summary>Set cmyk color for stroking operations</summary>
        public const string SetCmykStroke = "K";
        /// <summary>Set gray level for stroking operations</summary>
        public const string SetGrayStroke = "G";
        /// <summary>Set RGB color for stroking operations</summary>
        public const string SetRgbStroke = "RG";
        /// <summary>Set color space for stroking operations</summary>
        public const string SetStrokeColorSpace = "CS";
        /// <summary>Set color for stroking , PANTONE and ICC based</summary>
        public const string SetStrokeColorN = "SCN";
        /// <summary>>Set color for nonstroking, PANTONE and ICC based</summary>
        public const string SetFillColorN = "scn";
        /// <summary>Append curved segment to path</summary>
        public const string CurveToV = "v";
        /// <summary>Append curved segment to path</summary>
        public const string CurveToY = "y";
        /// <summary>Closed clipping path using nonzero winding number rule </summary>
        public const string ClipPath = "W n";
        /// <summary>Clip path using even - odd rule</summary>
        public const string ClipEvenOdd = "W* n";

        #endregion


    }
}

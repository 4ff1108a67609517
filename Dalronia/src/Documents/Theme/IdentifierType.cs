using Dalronia.Attributes;

namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// The border type ids that BorderSpec.Style switches on. StyleReader.ReadBorderSide stores the
    /// border's type as read through the Word border keyword table (PageBorderArt: "single" 139,
    /// "nil" 106, "none" 107), so each name here holds the id of the keyword whose style the
    /// switch gives it.
    /// </summary>
    internal static class IdentifierType
    {
        public const int None = PageBorderArt.None;
        public const int Single = PageBorderArt.Dashed;
        public const int Double = PageBorderArt.DashSmallGap;
        public const int Triple = PageBorderArt.DotDash;
        public const int Thick = PageBorderArt.DotDotDash;
        public const int Thin = PageBorderArt.Dotted;
        public const int ThinGap = PageBorderArt.Double;
        public const int Outset = PageBorderArt.Single;
        public const int Dash = PageBorderArt.ThickThinLargeGap;
        public const int DotDash = PageBorderArt.ThickThinMediumGap;
        public const int DotDotDash = PageBorderArt.ThickThinSmallGap;
        public const int SingleWave = PageBorderArt.ThinThickLargeGap;
        public const int DoubleWave = PageBorderArt.ThinThickMediumGap;
        public const int DashSmall = PageBorderArt.ThinThickSmallGap;
        public const int DotDashSmall = PageBorderArt.ThinThickThinLargeGap;
        public const int DotDotDashSmall = PageBorderArt.ThinThickThinMediumGap;
        public const int DotLine = PageBorderArt.ThinThickThinSmallGap;
        public const int Threedeemboss = PageBorderArt.ThreeDEmboss;
        public const int Threedengrave = PageBorderArt.ThreeDEngrave;
        public const int WavyLine = PageBorderArt.Triple;
        public const int Groove = PageBorderArt.None;
        public const int Emboss = PageBorderArt.Nil;
        public const int ApplesRight = PageBorderArt.BasicBlackDashes;
        public const int ApplesLeft = PageBorderArt.BasicBlackDots;
        public const int ApplesUpDn = PageBorderArt.BasicBlackSquares;
        public const int ApplesLow = PageBorderArt.BasicThinLines;
        public const int ApplesLowBlank = PageBorderArt.Thick;
    }
}

/*
 * Turns the keyword found in an attribute value into a small integer code, with one parser class
 * for each vocabulary. Every class has the same shape. Public int constants name the codes, and a
 * private table built by AttributeDefinition.CreateLooseValueTable pairs each code with its
 * spelling. A Parse override passes the reader, the node and that table to the inherited
 * TryParseKeyword, and calls the inherited ReportUnknownValue with the same arguments plus line
 * information and context only when the lookup returns false. Apart from the compile-time
 * constants, each instance builds and holds its own table.
 */
using System;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes {
    /// <summary>
    /// Keyword parser for comparison operator values.
    /// </summary>
    internal class ComparisonOperator : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// equ.
        public const int Equal = 0;
        /// gte.
        public const int GreaterOrEqual = 1;
        /// lte.
        public const int LessOrEqual = 2;
        /// None.
        public const int None = 3;
        /// <summary>Keyword table of the comparison operator values.</summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { Equal, "equ", GreaterOrEqual, "gte", LessOrEqual, "lte", None, "none"      });
        /// <summary>
        /// Constructor.
        /// </summary>
        public ComparisonOperator() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal ComparisonOperator(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Only the table differs between this Parse and the other overrides here, so equ, gte,
            // lte and none are the only comparison spellings in the table, with codes 0, 1, 2 and
            // 3. Text with no table entry reaches ReportUnknownValue, which also gets the line
            // information and context. The codes are const, so C# copies them into every place
            // that uses them, and changing a number means rebuilding every place that reads it.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for page border art values.
    /// </summary>
    internal class PageBorderArt : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// apples.
        public const int Apples = 191;
        /// archedScallops.
        public const int ArchedScallops = 1;
        /// babyPacifier.
        public const int BabyPacifier = 2;
        /// babyRattle.
        public const int BabyRattle = 3;
        /// balloons3Colors.
        public const int Balloons3Colors = 4;
        /// balloonsHotAir.
        public const int BalloonsHotAir = 5;
        /// basicBlackDashes.
        public const int BasicBlackDashes = 6;
        /// basicBlackDots.
        public const int BasicBlackDots = 7;
        /// basicBlackSquares.
        public const int BasicBlackSquares = 8;
        /// basicThinLines.
        public const int BasicThinLines = 9;
        /// basicWhiteDashes.
        public const int BasicWhiteDashes = 10;
        /// basicWhiteDots.
        public const int BasicWhiteDots = 11;
        /// basicWhiteSquares.
        public const int BasicWhiteSquares = 12;
        /// basicWideInline.
        public const int BasicWideInline = 13;
        /// basicWideMidline.
        public const int BasicWideMidline = 14;
        /// basicWideOutline.
        public const int BasicWideOutline = 15;
        /// bats.
        public const int Bats = 16;
        /// birds.
        public const int Birds = 17;
        /// birdsFlight.
        public const int BirdsFlight = 18;
        /// cabins.
        public const int Cabins = 19;
        /// cakeSlice.
        public const int CakeSlice = 20;
        /// candyCorn.
        public const int CandyCorn = 21;
        /// celticKnotwork.
        public const int CelticKnotwork = 22;
        /// certificateBanner.
        public const int CertificateBanner = 23;
        /// chainLink.
        public const int ChainLink = 24;
        /// champagneBottle.
        public const int ChampagneBottle = 25;
        /// checkedBarBlack.
        public const int CheckedBarBlack = 26;
        /// checkedBarColor.
        public const int CheckedBarColor = 27;
        /// checkered.
        public const int Checkered = 28;
        /// christmasTree.
        public const int ChristmasTree = 29;
        /// circlesLines.
        public const int CirclesLines = 30;
        /// circlesRectangles.
        public const int CirclesRectangles = 31;
        /// classicalWave.
        public const int ClassicalWave = 32;
        /// clocks.
        public const int Clocks = 33;
        /// compass.
        public const int Compass = 34;
        /// confetti.
        public const int Confetti = 35;
        /// confettiGrays.
        public const int ConfettiGrays = 36;
        /// confettiOutline.
        public const int ConfettiOutline = 37;
        /// confettiStreamers.
        public const int ConfettiStreamers = 38;
        /// confettiWhite.
        public const int ConfettiWhite = 39;
        /// cornerTriangles.
        public const int CornerTriangles = 40;
        /// couponCutoutDashes.
        public const int CouponCutoutDashes = 41;
        /// couponCutoutDots.
        public const int CouponCutoutDots = 42;
        /// crazyMaze.
        public const int CrazyMaze = 43;
        /// creaturesButterfly.
        public const int CreaturesButterfly = 44;
        /// creaturesFish.
        public const int CreaturesFish = 45;
        /// creaturesInsects.
        public const int CreaturesInsects = 46;
        /// creaturesLadyBug.
        public const int CreaturesLadyBug = 47;
        /// crossStitch.
        public const int CrossStitch = 48;
        /// cup.
        public const int Cup = 49;
        /// dashDotStroked.
        public const int DashDotStroked = 50;
        /// dashed.
        public const int Dashed = 51;
        /// dashSmallGap.
        public const int DashSmallGap = 52;
        /// decoArch.
        public const int DecoArch = 53;
        /// decoArchColor.
        public const int DecoArchColor = 54;
        /// decoBlocks.
        public const int DecoBlocks = 55;
        /// diamondsGray.
        public const int DiamondsGray = 56;
        /// dotDash.
        public const int DotDash = 57;
        /// dotDotDash.
        public const int DotDotDash = 58;
        /// dotted;Dot.
        public const int Dotted = 59;
        /// double.
        public const int Double = 60;
        /// doubleD.
        public const int DoubleD = 61;
        /// doubleDiamonds.
        public const int DoubleDiamonds = 62;
        /// doubleWave.
        public const int DoubleWave = 63;
        /// earth1.
        public const int Earth1 = 64;
        /// earth2.
        public const int Earth2 = 65;
        /// eclipsingSquares1.
        public const int EclipsingSquares1 = 66;
        /// eclipsingSquares2.
        public const int EclipsingSquares2 = 67;
        /// eggsBlack.
        public const int EggsBlack = 68;
        /// fans.
        public const int Fans = 69;
        /// film.
        public const int Film = 70;
        /// firecrackers.
        public const int Firecrackers = 71;
        /// flowersBlockPrint.
        public const int FlowersBlockPrint = 72;
        /// flowersDaisies.
        public const int FlowersDaisies = 73;
        /// flowersModern1.
        public const int FlowersModern1 = 74;
        /// flowersModern2.
        public const int FlowersModern2 = 75;
        /// flowersPansy.
        public const int FlowersPansy = 76;
        /// flowersRedRose.
        public const int FlowersRedRose = 77;
        /// flowersRoses.
        public const int FlowersRoses = 78;
        /// flowersTeacup.
        public const int FlowersTeacup = 79;
        /// flowersTiny.
        public const int FlowersTiny = 80;
        /// gems.
        public const int Gems = 81;
        /// gingerbreadMan.
        public const int GingerbreadMan = 82;
        /// gradient.
        public const int Gradient = 83;
        /// handmade1.
        public const int Handmade1 = 84;
        /// handmade2.
        public const int Handmade2 = 85;
        /// heartBalloon.
        public const int HeartBalloon = 86;
        /// heartGray.
        public const int HeartGray = 87;
        /// hearts.
        public const int Hearts = 88;
        /// heebieJeebies.
        public const int HeebieJeebies = 89;
        /// holly.
        public const int Holly = 90;
        /// houseFunky.
        public const int HouseFunky = 91;
        /// hypnotic.
        public const int Hypnotic = 92;
        /// iceCreamCones.
        public const int IceCreamCones = 93;
        /// inset.
        public const int Inset = 94;
        /// lightBulb.
        public const int LightBulb = 95;
        /// lightning1.
        public const int Lightning1 = 96;
        /// lightning2.
        public const int Lightning2 = 97;
        /// mapleLeaf.
        public const int MapleLeaf = 98;
        /// mapleMuffins.
        public const int MapleMuffins = 99;
        /// mapPins.
        public const int MapPins = 100;
        /// marquee.
        public const int Marquee = 101;
        /// marqueeToothed.
        public const int MarqueeToothed = 102;
        /// moons.
        public const int Moons = 103;
        /// mosaic.
        public const int Mosaic = 104;
        /// musicNotes.
        public const int MusicNotes = 105;
        /// nil.
        public const int Nil = 106;
        /// none.
        public const int None = 107;
        /// northwest.
        public const int Northwest = 108;
        /// outset.
        public const int Outset = 109;
        /// ovals.
        public const int Ovals = 110;
        /// packages.
        public const int Packages = 111;
        /// palmsBlack.
        public const int PalmsBlack = 112;
        /// palmsColor.
        public const int PalmsColor = 113;
        /// paperClips.
        public const int PaperClips = 114;
        /// papyrus.
        public const int Papyrus = 115;
        /// partyFavor.
        public const int PartyFavor = 116;
        /// partyGlass.
        public const int PartyGlass = 117;
        /// pencils.
        public const int Pencils = 118;
        /// people.
        public const int People = 119;
        /// peopleHats.
        public const int PeopleHats = 120;
        /// peopleWaving.
        public const int PeopleWaving = 121;
        /// poinsettias.
        public const int Poinsettias = 122;
        /// postageStamp.
        public const int PostageStamp = 123;
        /// pumpkin1.
        public const int Pumpkin1 = 124;
        /// pushPinNote1.
        public const int PushPinNote1 = 125;
        /// pushPinNote2.
        public const int PushPinNote2 = 126;
        /// pyramids.
        public const int Pyramids = 127;
        /// pyramidsAbove.
        public const int PyramidsAbove = 128;
        /// quadrants.
        public const int Quadrants = 129;
        /// rings.
        public const int Rings = 130;
        /// safari.
        public const int Safari = 131;
        /// sawtooth.
        public const int Sawtooth = 132;
        /// sawtoothGray.
        public const int SawtoothGray = 133;
        /// scaredCat.
        public const int ScaredCat = 134;
        /// seattle.
        public const int Seattle = 135;
        /// shadowedSquares.
        public const int ShadowedSquares = 136;
        /// sharksTeeth.
        public const int SharksTeeth = 137;
        /// shorebirdTracks.
        public const int ShorebirdTracks = 138;
        /// single.
        public const int Single = 139;
        /// skyrocket.
        public const int Skyrocket = 140;
        /// snowflakeFancy.
        public const int SnowflakeFancy = 141;
        /// snowflakes.
        public const int Snowflakes = 142;
        /// sombrero.
        public const int Sombrero = 143;
        /// southwest.
        public const int Southwest = 144;
        /// stars.
        public const int Stars = 145;
        /// stars3d.
        public const int Stars3d = 146;
        /// starsBlack.
        public const int StarsBlack = 147;
        /// starsShadowed.
        public const int StarsShadowed = 148;
        /// starsTop.
        public const int StarsTop = 149;
        /// sun.
        public const int Sun = 150;
        /// swirligig.
        public const int Swirligig = 151;
        /// thick.
        public const int Thick = 152;
        /// thickThinLargeGap.
        public const int ThickThinLargeGap = 153;
        /// thickThinMediumGap.
        public const int ThickThinMediumGap = 154;
        /// thickThinSmallGap.
        public const int ThickThinSmallGap = 155;
        /// thinThickLargeGap.
        public const int ThinThickLargeGap = 156;
        /// thinThickMediumGap.
        public const int ThinThickMediumGap = 157;
        /// thinThickSmallGap.
        public const int ThinThickSmallGap = 158;
        /// thinThickThinLargeGap.
        public const int ThinThickThinLargeGap = 159;
        /// thinThickThinMediumGap.
        public const int ThinThickThinMediumGap = 160;
        /// thinThickThinSmallGap.
        public const int ThinThickThinSmallGap = 161;
        /// threeDEmboss.
        public const int ThreeDEmboss = 162;
        /// threeDEngrave.
        public const int ThreeDEngrave = 163;
        /// tornPaper.
        public const int TornPaper = 164;
        /// tornPaperBlack.
        public const int TornPaperBlack = 165;
        /// trees.
        public const int Trees = 166;
        /// triangleParty.
        public const int TriangleParty = 167;
        /// triangles.
        public const int Triangles = 168;
        /// tribal1.
        public const int Tribal1 = 169;
        /// tribal2.
        public const int Tribal2 = 170;
        /// tribal3.
        public const int Tribal3 = 171;
        /// tribal4.
        public const int Tribal4 = 172;
        /// tribal5.
        public const int Tribal5 = 173;
        /// tribal6.
        public const int Tribal6 = 174;
        /// triple.
        public const int Triple = 175;
        /// twistedLines1.
        public const int TwistedLines1 = 176;
        /// twistedLines2.
        public const int TwistedLines2 = 177;
        /// vine.
        public const int Vine = 178;
        /// wave.
        public const int Wave = 179;
        /// waveline.
        public const int Waveline = 180;
        /// weavingAngles.
        public const int WeavingAngles = 181;
        /// weavingBraid.
        public const int WeavingBraid = 182;
        /// weavingRibbon.
        public const int WeavingRibbon = 183;
        /// weavingStrips.
        public const int WeavingStrips = 184;
        /// whiteFlowers.
        public const int WhiteFlowers = 185;
        /// woodwork.
        public const int Woodwork = 186;
        /// xIllusions.
        public const int XIllusions = 187;
        /// zanyTriangles.
        public const int ZanyTriangles = 188;
        /// zigZag.
        public const int ZigZag = 189;
        /// zigZagStitch.
        public const int ZigZagStitch = 190;
        /// Keyword table of the page border art values.
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { Apples, "apples", ArchedScallops, "archedScallops", BabyPacifier, "babyPacifier", BabyRattle, "babyRattle", Balloons3Colors, "balloons3Colors", BalloonsHotAir, "balloonsHotAir", BasicBlackDashes, "basicBlackDashes", BasicBlackDots, "basicBlackDots", BasicBlackSquares, "basicBlackSquares", BasicThinLines, "basicThinLines", BasicWhiteDashes, "basicWhiteDashes", BasicWhiteDots, "basicWhiteDots", BasicWhiteSquares, "basicWhiteSquares", BasicWideInline, "basicWideInline", BasicWideMidline, "basicWideMidline", BasicWideOutline, "basicWideOutline", Bats, "bats", Birds, "birds", BirdsFlight, "birdsFlight", Cabins, "cabins", CakeSlice, "cakeSlice", CandyCorn, "candyCorn", CelticKnotwork, "celticKnotwork", CertificateBanner, "certificateBanner", ChainLink, "chainLink", ChampagneBottle, "champagneBottle", CheckedBarBlack, "checkedBarBlack", CheckedBarColor, "checkedBarColor", Checkered, "checkered", ChristmasTree, "christmasTree", CirclesLines, "circlesLines", CirclesRectangles, "circlesRectangles", ClassicalWave, "classicalWave", Clocks, "clocks", Compass, "compass", Confetti, "confetti", ConfettiGrays, "confettiGrays", ConfettiOutline, "confettiOutline", ConfettiStreamers, "confettiStreamers", ConfettiWhite, "confettiWhite", CornerTriangles, "cornerTriangles", CouponCutoutDashes, "couponCutoutDashes", CouponCutoutDots, "couponCutoutDots", CrazyMaze, "crazyMaze", CreaturesButterfly, "creaturesButterfly", CreaturesFish, "creaturesFish", CreaturesInsects, "creaturesInsects", CreaturesLadyBug, "creaturesLadyBug", CrossStitch, "crossStitch", Cup, "cup", DashDotStroked, "dashDotStroked", Dashed, "dashed", DashSmallGap, "dashSmallGap", DecoArch, "decoArch", DecoArchColor, "decoArchColor", DecoBlocks, "decoBlocks", DiamondsGray, "diamondsGray", DotDash, "dotDash", DotDotDash, "dotDotDash", Dotted, "dotted", Dotted, "dot", Double, "double", DoubleD, "doubleD", DoubleDiamonds, "doubleDiamonds", DoubleWave, "doubleWave", Earth1, "earth1", Earth2, "earth2", EclipsingSquares1, "eclipsingSquares1", EclipsingSquares2, "eclipsingSquares2", EggsBlack, "eggsBlack", Fans, "fans", Film, "film", Firecrackers, "firecrackers", FlowersBlockPrint, "flowersBlockPrint", FlowersDaisies, "flowersDaisies", FlowersModern1, "flowersModern1", FlowersModern2, "flowersModern2", FlowersPansy, "flowersPansy", FlowersRedRose, "flowersRedRose", FlowersRoses, "flowersRoses", FlowersTeacup, "flowersTeacup", FlowersTiny, "flowersTiny", Gems, "gems", GingerbreadMan, "gingerbreadMan", Gradient, "gradient", Handmade1, "handmade1", Handmade2, "handmade2", HeartBalloon, "heartBalloon", HeartGray, "heartGray", Hearts, "hearts", HeebieJeebies, "heebieJeebies", Holly, "holly", HouseFunky, "houseFunky", Hypnotic, "hypnotic", IceCreamCones, "iceCreamCones", Inset, "inset", LightBulb, "lightBulb", Lightning1, "lightning1", Lightning2, "lightning2", MapleLeaf, "mapleLeaf", MapleMuffins, "mapleMuffins", MapPins, "mapPins", Marquee, "marquee", MarqueeToothed, "marqueeToothed", Moons, "moons", Mosaic, "mosaic", MusicNotes, "musicNotes", Nil, "nil", None, "none", Northwest, "northwest", Outset, "outset", Ovals, "ovals", Packages, "packages", PalmsBlack, "palmsBlack", PalmsColor, "palmsColor", PaperClips, "paperClips", Papyrus, "papyrus", PartyFavor, "partyFavor", PartyGlass, "partyGlass", Pencils, "pencils", People, "people", PeopleHats, "peopleHats", PeopleWaving, "peopleWaving", Poinsettias, "poinsettias", PostageStamp, "postageStamp", Pumpkin1, "pumpkin1", PushPinNote1, "pushPinNote1", PushPinNote2, "pushPinNote2", Pyramids, "pyramids", PyramidsAbove, "pyramidsAbove", Quadrants, "quadrants", Rings, "rings", Safari, "safari", Sawtooth, "sawtooth", SawtoothGray, "sawtoothGray", ScaredCat, "scaredCat", Seattle, "seattle", ShadowedSquares, "shadowedSquares", SharksTeeth, "sharksTeeth", ShorebirdTracks, "shorebirdTracks", Single, "single", Skyrocket, "skyrocket", SnowflakeFancy, "snowflakeFancy", Snowflakes, "snowflakes", Sombrero, "sombrero", Southwest, "southwest", Stars, "stars", Stars3d, "stars3d", StarsBlack, "starsBlack", StarsShadowed, "starsShadowed", StarsTop, "starsTop", Sun, "sun", Swirligig, "swirligig", Thick, "thick", ThickThinLargeGap, "thickThinLargeGap", ThickThinMediumGap, "thickThinMediumGap", ThickThinSmallGap, "thickThinSmallGap", ThinThickLargeGap, "thinThickLargeGap", ThinThickMediumGap, "thinThickMediumGap", ThinThickSmallGap, "thinThickSmallGap", ThinThickThinLargeGap, "thinThickThinLargeGap", ThinThickThinMediumGap, "thinThickThinMediumGap", ThinThickThinSmallGap, "thinThickThinSmallGap", ThreeDEmboss, "threeDEmboss", ThreeDEngrave, "threeDEngrave", TornPaper, "tornPaper", TornPaperBlack, "tornPaperBlack", Trees, "trees", TriangleParty, "triangleParty", Triangles, "triangles", Tribal1, "tribal1", Tribal2, "tribal2", Tribal3, "tribal3", Tribal4, "tribal4", Tribal5, "tribal5", Tribal6, "tribal6", Triple, "triple", TwistedLines1, "twistedLines1", TwistedLines2, "twistedLines2", Vine, "vine", Wave, "wave", Waveline, "waveline", WeavingAngles, "weavingAngles", WeavingBraid, "weavingBraid", WeavingRibbon, "weavingRibbon", WeavingStrips, "weavingStrips", WhiteFlowers, "whiteFlowers", Woodwork, "woodwork", XIllusions, "xIllusions", ZanyTriangles, "zanyTriangles", ZigZag, "zigZag", ZigZagStitch, "zigZagStitch"       });
        /// <summary>
        /// Constructor.
        /// </summary>
        public PageBorderArt() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal PageBorderArt(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Both "dotted" and "dot" are entered with Dotted, so either spelling yields 59, and a
            // later reader cannot tell which one was written. Unlike BorderLineStyle, "nil" (106)
            // and "none" (107) keep separate codes here, so a check for "no border art" must
            // accept both numbers. The codes start at 1 and apples holds 191, so no keyword in
            // this table yields 0, and a 0 seen later did not come from a match here.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for string boolean values.
    /// </summary>
    internal class BooleanValue2 : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// f.
        public const int ShortFalse = 0;
        /// false.
        public const int False = 1;
        /// t.
        public const int ShortTrue = 2;
        /// true.
        public const int True = 3;
        /// Keyword table of the string boolean values.
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { ShortFalse, "f", False, "false", ShortTrue, "t", True, "true"            });
        /// <summary>
        /// Constructor.
        /// </summary>
        public BooleanValue2() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal BooleanValue2(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // The short and long forms keep their own codes: "f" gives 0, "false" gives 1, "t"
            // gives 2 and "true" gives 3. Anyone reading the result must therefore treat 2 and 3
            // as true and 0 and 1 as false. Given these numbers, a code of 2 or more means true,
            // for example "t" gives 2, which is at least 2, so it is true. If codes are added or
            // renumbered, that threshold no longer holds.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for cell border style values.
    /// </summary>
    internal class CellBorderStyle : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// dashDot.
        public const int DashDot = 0;
        /// dashDotDot.
        public const int DashDotDot = 1;
        /// dashed.
        public const int Dashed = 2;
        /// dotted.
        public const int Dotted = 3;
        /// double.
        public const int Double = 4;
        /// hair.
        public const int Hair = 5;
        /// medium.
        public const int Medium = 6;
        /// mediumDashDot.
        public const int MediumDashDot = 7;
        /// mediumDashDotDot.
        public const int MediumDashDotDot = 8;
        /// mediumDashed.
        public const int MediumDashed = 9;
        /// none.
        public const int None = 10;
        /// slantDashDot.
        public const int SlantDashDot = 11;
        /// thick.
        public const int Thick = 12;
        /// thin.
        public const int Thin = 13;
        /// Keyword table of the cell border style values.
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { DashDot, "dashDot", DashDotDot, "dashDotDot", Dashed, "dashed", Dotted, "dotted", Double, "double", Hair, "hair", Medium, "medium", MediumDashDot, "mediumDashDot", MediumDashDotDot, "mediumDashDotDot", MediumDashed, "mediumDashed", None, "none", SlantDashDot, "slantDashDot", Thick, "thick", Thin, "thin"      });
        /// <summary>
        /// Constructor.
        /// </summary>
        public CellBorderStyle() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal CellBorderStyle(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // The codes follow the alphabetical order of the keywords from 0 to 13, so "none" is
            // 10 and 0 means dashDot. Code that treats 0 as "no border" would read dashDot as
            // absent. Within this class the name Double means the int constant 4, not
            // System.Double, because C# finds a member before a type of the same name. The
            // language keyword double is not affected.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for border line style values.
    /// </summary>
    internal class BorderLineStyle : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// dash.
        public const int Dash = 27;
        /// dashDotDot.
        public const int DashDotDot = 1;
        /// dashDotStroked.
        public const int DashDotStroked = 2;
        /// dashedSmall.
        public const int DashedSmall = 3;
        /// dot.
        public const int Dot = 4;
        /// dotDash.
        public const int DotDash = 5;
        /// double.
        public const int Double = 6;
        /// doubleWave.
        public const int DoubleWave = 7;
        /// hairline.
        public const int Hairline = 8;
        /// HTMLInset.
        public const int HtmlInset = 9;
        /// HTMLOutset.
        public const int HtmlOutset = 10;
        /// none; respectively nil.
        public const int None = 11;
        /// single.
        public const int Single = 12;
        /// thick.
        public const int Thick = 13;
        /// thickBetweenThin.
        public const int ThickBetweenThin = 14;
        /// thickBetweenThinLarge.
        public const int ThickBetweenThinLarge = 15;
        /// thickBetweenThinSmall.
        public const int ThickBetweenThinSmall = 16;
        /// thickThin.
        public const int ThickThin = 17;
        /// thickThinLarge.
        public const int ThickThinLarge = 18;
        /// thickThinSmall.
        public const int ThickThinSmall = 19;
        /// thinThick.
        public const int ThinThick = 20;
        /// thinThickLarge.
        public const int ThinThickLarge = 21;
        /// thinThickSmall.
        public const int ThinThickSmall = 22;
        /// threeDEmboss.
        public const int ThreeDEmboss = 23;
        /// threeDEngrave.
        public const int ThreeDEngrave = 24;
        /// triple.
        public const int Triple = 25;
        /// wave.
        public const int Wave = 26;
        /// Keyword table of the border line style values.
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { Dash, "dash", DashDotDot, "dashDotDot", DashDotStroked, "dashDotStroked", DashedSmall, "dashedSmall", Dot, "dot", DotDash, "dotDash", Double, "double", DoubleWave, "doubleWave", Hairline, "hairline", HtmlInset, "HTMLInset", HtmlOutset, "HTMLOutset", None, "none",        None, "nil", Single, "single", Thick, "thick", ThickBetweenThin, "thickBetweenThin", ThickBetweenThinLarge, "thickBetweenThinLarge", ThickBetweenThinSmall, "thickBetweenThinSmall", ThickThin, "thickThin", ThickThinLarge, "thickThinLarge", ThickThinSmall, "thickThinSmall", ThinThick, "thinThick", ThinThickLarge, "thinThickLarge", ThinThickSmall, "thinThickSmall", ThreeDEmboss, "threeDEmboss", ThreeDEngrave, "threeDEngrave", Triple, "triple", Wave, "wave"      });
        /// <summary>
        /// Constructor.
        /// </summary>
        public BorderLineStyle() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal BorderLineStyle(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // "none" and "nil" are both entered with None, so either one yields 11 and the two are
            // indistinguishable afterwards. Dash holds 27 while every other keyword holds a number
            // from 1 to 26, so no keyword here yields 0. The HTML prefix is written in upper case
            // in the table. Single and Double are int constants in this class and hide
            // System.Single and System.Double by simple name.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for border display scope values.
    /// </summary>
    internal class BorderDisplayScope : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// all.
        public const int All = 4;
        /// left.
        public const int Left = 1;
        /// none.
        public const int None = 2;
        /// right.
        public const int Right = 3;
        /// Keyword table of the border display scope values.
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { All, "all", Left, "left", None, "none", Right, "right"       });
        /// <summary>
        /// Constructor.
        /// </summary>
        public BorderDisplayScope() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal BorderDisplayScope(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // all is 4, left is 1, none is 2 and right is 3, so no keyword yields 0 and the order
            // of the numbers is not the order in which the keywords appear. The codes belong to
            // this class alone. LabelPosition gives left the value 2, so a code read here must not
            // be compared with another class's constants.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for relative position values.
    /// </summary>
    internal class RelativePosition : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// after.
        public const int After = 0;
        /// before.
        public const int Before = 1;
        /// repeat.
        public const int Repeat = 2;
        /// Keyword table of the relative position values.
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { After, "after", Before, "before", Repeat, "repeat"               });
        /// <summary>
        /// Constructor.
        /// </summary>
        public RelativePosition() { }
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="target">Target tag.</param>
        /// <param name="parent">Parent tag.</param>
        internal RelativePosition(Tag target, Tag parent)
			: base(target, parent) { }
        /// <summary>
        /// Attribute value parser.
        /// </summary>
        /// <param name="state">Parser state.</param>
        /// <param name="node">Tag attribute object.</param>        
        /// <param name="lineInfo">Line information.</param>        
        /// <param name="context">Parse context.</param>
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // after, before and repeat give 0, 1 and 2 in table order. All three sit in one table,
            // so repeat is accepted in the same place as the two positional words.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for two-character sign pairs. Its table holds only "--", "-+" and "+-", and
    /// "++" has no entry.
    /// </summary>
    internal class SignCombination : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// <summary>
        /// The codes follow table order: "--" is 0, "-+" is 1 and "+-" is 2. Order matters in a
        /// pair, so "-+" and "+-" give different codes.
        /// </summary>
        public const int DoubleMinus = 0;
        public const int MinusPlus = 1;
        public const int PlusMinus = 2;
        /// <summary>
        /// This is an instance field, so a new table is built for each SignCombination created
        /// through either constructor. C# runs field initializers before the call to the base
        /// constructor, so the table exists before any CssValueParser constructor code runs. Each
        /// odd position in the array is the keyword for the code just before it.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{DoubleMinus, "--", MinusPlus, "-+", PlusMinus, "+-"});
        /// <summary>
        /// Parameterless form. The base class is set up by its own parameterless constructor, and
        /// the only work done here is the field initializer for the table.
        /// </summary>
        public SignCombination() {
        }
        /// <summary>
        /// Passes the target and parent tags straight to the base constructor. This class keeps
        /// neither tag itself.
        /// </summary>
        internal SignCombination(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Same lookup-then-report step as every other parser in the file. A value that is not
            // one of the three pairs falls through to ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for break kinds. Column is 3, Page is 1 and TextWrapping is 2, so no keyword
    /// yields 0.
    /// </summary>
    internal class BreakType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Column = 3;
        public const int Page = 1;
        public const int TextWrapping = 2;
        /// <summary>
        /// Two spellings lead to TextWrapping: "textWrapping" and the hyphenated "text-wrapping"
        /// both give 2. A caller therefore sees one code whichever form the attribute used.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Column, "column", Page, "page", TextWrapping, "textWrapping", TextWrapping, "text-wrapping"});
        public BreakType() {
        }
        /// <summary>
        /// Passes the tags on unchanged, and the table is already built by the field initializer
        /// before this body runs.
        /// </summary>
        internal BreakType(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // An unmatched break keyword, such as "line", has no entry here and goes to
            // ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for number scale names. The codes follow the alphabetical order of the
    /// keywords, not the size of the scale.
    /// </summary>
    internal class NumberScale : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// <summary>
        /// Because the order is alphabetical, billions is 0, hundreds is 2 and trillions is 8.
        /// Comparing codes therefore does not compare magnitudes: billions (0) is less than
        /// hundreds (2) even though it names the larger scale.
        /// </summary>
        public const int Billions = 0;
        public const int HundredMillions = 1;
        public const int Hundreds = 2;
        public const int HundredThousands = 3;
        public const int Millions = 4;
        public const int TenMillions = 5;
        public const int TenThousands = 6;
        public const int Thousands = 7;
        public const int Trillions = 8;
        /// <summary>
        /// Each keyword appears once, in the same order as the constants above, so the table
        /// position of an entry matches its code.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Billions, "billions", HundredMillions, "hundredMillions", Hundreds, "hundreds", HundredThousands, "hundredThousands", Millions, "millions", TenMillions, "tenMillions", TenThousands, "tenThousands", Thousands, "thousands", Trillions, "trillions"});
        public NumberScale() {
        }
        internal NumberScale(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Scale words outside the table, such as "tens", reach ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for automatic fit settings. auto is 0, autoNoTable is 1 and manual is 2, in
    /// table order.
    /// </summary>
    internal class AutoFitBehavior : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Auto = 0;
        public const int AutoNoTable = 1;
        public const int Manual = 2;
        /// <summary>
        /// "auto" and "autoNoTable" are separate entries with separate codes, and the longer
        /// spelling is its own key, not a variant of the shorter one.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Auto, "auto", AutoNoTable, "autoNoTable", Manual, "manual"});
        public AutoFitBehavior() {
        }
        internal AutoFitBehavior(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Any other fit keyword is passed to ReportUnknownValue along with the line
            // information.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for calendar names. The codes run from 0 to 12 in alphabetical order, so
    /// gregorian is 0 and none is 10.
    /// </summary>
    internal class CalendarType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Gregorian = 0;
        public const int GregorianArabic = 1;
        public const int GregorianMeFrench = 2;
        public const int GregorianUs = 3;
        public const int GregorianXlitEnglish = 4;
        public const int GregorianXlitFrench = 5;
        public const int Hebrew = 6;
        public const int Hijri = 7;
        public const int Japan = 8;
        public const int Korea = 9;
        /// <summary>
        /// None is 10, not 0, so a caller looking for "no calendar" must compare with this constant
        /// and not with zero.
        /// </summary>
        public const int None = 10;
        public const int Taiwan = 11;
        public const int Thai = 12;
        /// <summary>
        /// Each Gregorian variant has its own keyword and code, from gregorian at 0 to
        /// gregorianXlitFrench at 5. A test for "any Gregorian calendar" therefore has to accept
        /// the range 0 to 5.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Gregorian, "gregorian", GregorianArabic, "gregorianArabic", GregorianMeFrench, "gregorianMeFrench", GregorianUs, "gregorianUs", GregorianXlitEnglish, "gregorianXlitEnglish", GregorianXlitFrench, "gregorianXlitFrench", Hebrew, "hebrew", Hijri, "hijri", Japan, "japan", Korea, "korea", None, "none", Taiwan, "taiwan", Thai, "thai"});
        public CalendarType() {
        }
        internal CalendarType(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Calendar names not in the table are reported through ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for label placement. above is 0, below is 1, left is 2 and right is 3.
    /// </summary>
    internal class LabelPosition : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Above = 0;
        public const int Below = 1;
        /// <summary>
        /// Left is 2 here but 1 in BorderDisplayScope, because each class numbers its own keywords,
        /// so the constants cannot be mixed between classes.
        /// </summary>
        public const int Left = 2;
        public const int Right = 3;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Above, "above", Below, "below", Left, "left", Right, "right"});
        public LabelPosition() {
        }
        internal LabelPosition(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // A placement word outside these four goes to ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for where notes are placed. asDisplayed is 0, atEnd is 1 and none is 2.
    /// </summary>
    internal class NotePlacement : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int AsDisplayed = 0;
        public const int AtEnd = 1;
        /// <summary>
        /// None is 2 here, so 0 means asDisplayed and not absence.
        /// </summary>
        public const int None = 2;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{AsDisplayed, "asDisplayed", AtEnd, "atEnd", None, "none"});
        public NotePlacement() {
        }
        internal NotePlacement(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Other placement words have no entry and are reported as unknown.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for formula kinds. The codes run from 0 to 3 in alphabetical order: array,
    /// dataTable, normal, shared.
    /// </summary>
    internal class FormulaKind : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// <summary>
        /// Inside this class the simple name Array means this int constant, because C# finds the
        /// member before the System.Array type. Code added here that needs the type must write
        /// System.Array.
        /// </summary>
        public const int Array = 0;
        public const int DataTable = 1;
        public const int Normal = 2;
        public const int Shared = 3;
        /// <summary>
        /// Every keyword is a single word and appears once, so each code has exactly one spelling.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Array, "array", DataTable, "dataTable", Normal, "normal", Shared, "shared"});
        public FormulaKind() {
        }
        internal FormulaKind(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Formula kinds missing from the table are sent to ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for cell data types written as short codes. Boolean is 6 while the rest run
    /// from 1 to 5, so no keyword yields 0.
    /// </summary>
    internal class CellDataType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// <summary>
        /// Inside this class Boolean means this int constant and hides System.Boolean by simple
        /// name. The bool keyword still names the type.
        /// </summary>
        public const int Boolean = 6;
        public const int Error = 1;
        public const int InlineString = 2;
        public const int Number = 3;
        public const int SharedString = 4;
        public const int Text = 5;
        /// <summary>
        /// "s" gives 4 and "str" gives 5, so these two spellings lead to different codes even
        /// though one begins with the other. "inlineStr" gives 2.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Boolean, "b", Error, "e", InlineString, "inlineStr", Number, "n", SharedString, "s", Text, "str"});
        public CellDataType() {
        }
        internal CellDataType(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Type codes outside this table, such as an empty string or "d", are not in it and are
            // passed to ReportUnknownValue.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for conditional formatting rule kinds. The codes run from 0 to 17 in
    /// alphabetical order of the keywords.
    /// </summary>
    internal class ConditionalFormatRule : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int AboveAverage = 0;
        public const int BeginsWith = 1;
        public const int CellIs = 2;
        public const int ColorScale = 3;
        public const int ContainsBlanks = 4;
        public const int ContainsErrors = 5;
        public const int ContainsText = 6;
        public const int DataBar = 7;
        public const int DuplicateValues = 8;
        public const int EndsWith = 9;
        public const int Expression = 10;
        public const int IconSet = 11;
        /// <summary>
        /// The negated kinds have codes of their own: containsBlanks is 4 while notContainsBlanks
        /// is 12. A negated rule is therefore not found by an offset from its positive form.
        /// </summary>
        public const int NotContainsBlanks = 12;
        public const int NotContainsErrors = 13;
        public const int NotContainsText = 14;
        public const int TimePeriod = 15;
        /// <summary>
        /// top10 includes a digit in its keyword and is 16, between timePeriod at 15 and
        /// uniqueValues at 17.
        /// </summary>
        public const int Top10 = 16;
        public const int UniqueValues = 17;
        /// <summary>
        /// Each rule kind has one spelling, entered in the same order as the constants, so an
        /// entry's position in the table equals its code.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{AboveAverage, "aboveAverage", BeginsWith, "beginsWith", CellIs, "cellIs", ColorScale, "colorScale", ContainsBlanks, "containsBlanks", ContainsErrors, "containsErrors", ContainsText, "containsText", DataBar, "dataBar", DuplicateValues, "duplicateValues", EndsWith, "endsWith", Expression, "expression", IconSet, "iconSet", NotContainsBlanks, "notContainsBlanks", NotContainsErrors, "notContainsErrors", NotContainsText, "notContainsText", TimePeriod, "timePeriod", Top10, "top10", UniqueValues, "uniqueValues"});
        public ConditionalFormatRule() {
        }
        internal ConditionalFormatRule(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // A rule name not in the table is reported with its line information instead of being
            // given a code.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
    /// <summary>
    /// Keyword parser for the value kinds used by conditional formats. The codes run from 0 to 5 in
    /// alphabetical order.
    /// </summary>
    internal class ConditionalValueType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Formula = 0;
        public const int Max = 1;
        public const int Min = 2;
        public const int Num = 3;
        /// <summary>
        /// "percent" gives 4 and "percentile" gives 5. The longer word is its own entry, so the two
        /// stay distinct.
        /// </summary>
        public const int Percent = 4;
        public const int Percentile = 5;
        /// <summary>
        /// Min and Max are int constants with the values 2 and 1. Inside this class the simple
        /// names Min and Max refer to these constants, and Math.Min and Math.Max stay reachable
        /// only through the Math type.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[]{Formula, "formula", Max, "max", Min, "min", Num, "num", Percent, "percent", Percentile, "percentile"});
        public ConditionalValueType() {
        }
        internal ConditionalValueType(Tag target, Tag parent) : base(target, parent) {
        }
        public override void Parse(NumberReader state, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context) {
            // Value kinds outside these six go to ReportUnknownValue, the same way as in every
            // other parser in the file.
            if (!TryParseKeyword(state, node, keywords)) ReportUnknownValue(state, node, lineInfo, context);
        }
    }
}

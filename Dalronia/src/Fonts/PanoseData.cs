/*
 * Holds ten font classification bytes, each exposed as a typed enum property over one fixed
 * position in a shared array. One constructor wraps an existing array as it is, while the other
 * starts from zeros and fills in only the weight byte derived from a font. Reads and writes go
 * straight to the array without range checks, and GetValue hands out that same array. Every enum
 * here starts with Any at 0 and NoFit at 1, and the descriptive members begin at 2.
 */
namespace Dalronia.Fonts
{
    /// <summary>
    /// Font classification data
    /// </summary>
    internal class PanoseData
    {
        /// <summary>
        /// Positions 0 to 9 belong to the properties in declaration order; the Font constructor
        /// keeps this zeroed array, so every byte it leaves alone reads as Any.
        /// </summary>
        private byte [] _value = new byte[10];

        /// <summary>
        /// Stores the caller's array itself, not a copy, so later setters change that array. It
        /// needs at least ten elements: a shorter one makes the higher properties throw
        /// IndexOutOfRangeException, and null makes all of them throw.
        /// </summary>
        public PanoseData(byte [] value)
        {
            _value = value;
        }

        /// <summary>
        /// Initialize new classification data with the weight of the font
        /// </summary>
        /// <param name="f"></param>
        public PanoseData(Font f)
        {
            byte weightType = 0;
            // Buckets the weight in steps of 100 onto WeightKind codes 2 (VeryLight) through 11
            // (ExtraBlack). For example 400 gives 5 (Book), 650 gives 8 (Bold), and 950 gives 11.
            // Any weight at or below 100, zero and negatives included, gives 2, so Any and NoFit
            // never come from here.
            if(f.Weight <= 100)
                weightType = 2;
            else if (f.Weight <= 200)
                weightType = 3;
            else if (f.Weight <= 300)
                weightType = 4;
            else if (f.Weight <= 400)
                weightType = 5;
            else if (f.Weight <= 500)
                weightType = 6;
            else if (f.Weight <= 600)
                weightType = 7;
            else if (f.Weight <= 700)
                weightType = 8;
            else if (f.Weight <= 800)
                weightType = 9;
            else if (f.Weight <= 900)
                weightType = 10;
            else
                weightType = 11;
            
            // Only the weight byte is set; family, serif and the other seven bytes stay 0.
            _value[2] = weightType;
        }

        /// <summary>
        /// Returns the backing array, not a copy, so changes to it show up through the properties
        /// and setter changes show up in it.
        /// </summary>
        public byte[] GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Like the properties below, this casts the stored byte straight to the enum, so a byte
        /// with no matching member comes back as an unnamed enum value.
        /// </summary>
        public FamilyKind Family
        {
            get { return (FamilyKind)_value[0]; }
            set { _value[0] = (byte)value; }
        }

        public SerifStyle Serif
        {
            get { return (SerifStyle)_value[1]; }
            set { _value[1] = (byte)value; }
        }

        public WeightKind Weight
        {
            get { return (WeightKind)_value[2]; }
            set { _value[2] = (byte)value; }
        }

        public ProportionKind Proportion
        {
            get { return (ProportionKind)_value[3]; }
            set { _value[3] = (byte)value; }
        }

        public ContrastKind Contrast
        {
            get { return (ContrastKind)_value[4]; }
            set { _value[4] = (byte)value; }
        }

        public StrokeVariationKind StrokeVariation
        {
            get { return (StrokeVariationKind)_value[5]; }
            set { _value[5] = (byte)value; }
        }

        public ArmStyleKind ArmStyle
        {
            get { return (ArmStyleKind)_value[6]; }
            set { _value[6] = (byte)value; }
        }

        public LetterformKind Letterform
        {
            get { return (LetterformKind)_value[7]; }
            set { _value[7] = (byte)value; }
        }

        public MidlineKind Midline
        {
            get { return (MidlineKind)_value[8]; }
            set { _value[8] = (byte)value; }
        }

        public XHeightKind XHeight
        {
            get { return (XHeightKind)_value[9]; }
            set { _value[9] = (byte)value; }
        }

        /// <summary>
        /// Serif
        /// </summary>
        public enum SerifStyle
        {
            Any = 0,
            NoFit = 1,
            Cove = 2,
            ObtuseCove = 3,
            SquareCove = 4,
            ObtuseSquareCove = 5,
            Square = 6,
            Thin = 7,
            Oval = 8,
            Exaggerated = 9,
            Triangle = 10,
            NormalSans = 11,
            ObtuseSans = 12,
            PerpendicularSans = 13,
            Flared = 14,
            Rounded = 15
        }

        public enum FamilyKind
        {
            Any = 0,
            NoFit = 1,
            TextDisplay = 2,
            Script = 3,
            Decorative = 4,
            Pictorial = 5
        }

        public enum ProportionKind
        {
            Any = 0,
            NoFit = 1,
            OldStyle = 2,
            Modern = 3,
            EvenWidth = 4,
            Extended = 5,
            Condensed = 6,
            VeryExtended = 7,
            VeryCondensed = 8,
            Monospaced = 9
        }

        /// <summary>
        /// The Font constructor produces these codes from 2 to 11, in order of increasing weight.
        /// </summary>
        public enum WeightKind
        {
            Any = 0,
            NoFit = 1,
            VeryLight = 2,
            Light = 3,
            Thin = 4,
            Book = 5,
            Medium = 6,
            Demi = 7,
            Bold = 8,
            Heavy = 9,
            Black = 10,
            ExtraBlack = 11
        }

        public enum ContrastKind
        {
            Any = 0,
            NoFit = 1,
            None = 2,
            VeryLow = 3,
            Low = 4,
            Medium = 5,
            High = 6,
            VeryHigh = 7,
            HorizontalLow = 8,
            HorizontalMedium = 9
        }

        public enum StrokeVariationKind
        {
            Any = 0,
            NoFit = 1,
            GradualDiagonal = 2,
            GradualTransitional = 3,
            GradualVertical = 4,
            GradualHorizontal = 5,
            RapidVertical = 6,
            RapidHorizontal = 7,
            InstantVertical = 8,
            InstantHorizontal = 9,
            Other = 10
        }

        public enum ArmStyleKind
        {
            Any = 0,
            NoFit = 1,
            StraightHorizontal = 2,
            StraightWedge = 3,
            StraightVertical = 4,
            StraightSingleSerif = 5,
            BentHorizontal = 6,
            BentWedge = 7,
            BentVertical = 8,
            BentSingleSerif = 9,
            Beard = 10,
            Inline = 11
        }

        /// <summary>
        /// Members 2 to 8 are the Normal forms and 9 to 15 repeat the same seven shapes as Oblique,
        /// so each Normal member sits 7 below its Oblique twin.
        /// </summary>
        public enum LetterformKind
        {
            Any = 0,
            NoFit = 1,
            NormalContact = 2,
            NormalWeighted = 3,
            NormalBoxed = 4,
            NormalFlattened = 5,
            NormalRounded = 6,
            NormalOffCenter = 7,
            NormalSquare = 8,
            ObliqueContact = 9,
            ObliqueWeighted = 10,
            ObliqueBoxed = 11,
            ObliqueFlattened = 12,
            ObliqueRounded = 13,
            ObliqueOffCenter = 14,
            ObliqueSquare = 15
        }

        public enum MidlineKind
        {
            Any = 0,
            NoFit = 1,
            StandardTrimmed = 2,
            StandardPointed = 3,
            StandardSerifed = 4,
            High = 5,
            HighTrimmed = 6,
            HighPointed = 7,
            HighSerifed = 8,
            Constant = 9,
            ConstantTrimmed = 10,
            ConstantPointed = 11,
            ConstantSerifed = 12,
            LowSerifed = 13
        }

        /// <summary>
        /// Members 2 to 4 and 5 to 7 name the same three sizes, first as Constant and then as
        /// Ducking.
        /// </summary>
        public enum XHeightKind
        {
            Any = 0,
            NoFit = 1,
            ConstantSmall = 2,
            ConstantStandard = 3,
            ConstantLarge = 4,
            DuckingSmall = 5,
            DuckingStandard = 6,
            DuckingLarge = 7
        }
    }
}

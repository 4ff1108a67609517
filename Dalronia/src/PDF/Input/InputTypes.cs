/*
 * Declares the one-byte token kinds for PDF input and the COS object kinds.
 */
namespace Dalronia.PDF.Input
{
    internal enum ByteToken : byte
    {
        Token0 = 0,
        Token1 = 1,
        Token2 = 2,
        Token3 = 3,
        Token4 = 4,
        Token5 = 5,
        Token6 = 6,
        Token7 = 7,
        Token8 = 8,
        Token9 = 9,
        Token10 = 10,
        Token11 = 11,
        Token12 = 12,
        Token13 = 13,
        Token14 = 14,
        Token15 = 15,
        /// <summary>
        /// Implicitly takes 16, one past Token15. Each literal kind after it counts up by one, so
        /// LiteralDictClose is 28.
        /// </summary>
        LiteralEndOfFile,
        LiteralError,
        LiteralInteger,
        LiteralDouble,
        LiteralName,
        LiteralKeyword,
        LiteralString,
        LiteralHexString,
        LiteralReference,
        LiteralArrayOpen,
        LiteralArrayClose,
        LiteralDictOpen,
        LiteralDictClose,
    }
}

namespace Dalronia.PDF.Input.CosLevel
{
    internal enum CosType : int
    {
        Array = 0,
        Boolean = 1,
        Dictionary = 2,
        Number = 3,
        Stream = 4,
        String = 5,
        Name = 6,
        /// <summary>
        /// Array2 at 7 is a separate value from Array at 0, so the two never compare equal.
        /// </summary>
        Array2 = 7,
        Null = 8,
        HexString = 9,
    }
}

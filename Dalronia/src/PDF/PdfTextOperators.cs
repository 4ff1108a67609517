/*
 * Holds the PDF content-stream text operators as string constants. Each ends in a newline, so
 * appending one after its operands finishes that operator's line and the next operator starts on a
 * fresh line.
 */
namespace Dalronia.PDF
{
	internal class PdfTextOperators
	{
		public const string BeginTextOp = "BT\n";
		public const string BeginTextAlt = "BT\n";
		public const string SetCharSpacing = "Tc\n";
		public const string EndText = "ET\n";
		public const string Font = "Tf\n";
		public const string SetTextLeading = "TL\n";
		/// <summary>
		/// The single-quote operator moves to the next line and shows a string. The double-quote
		/// operator does the same after also setting word and character spacing from its first two
		/// operands.
		/// </summary>
		public const string MoveNextLineShow = "'\n";
		public const string MoveNextLineShowSpaced = "\"\n";
		public const string SetTextRenderMode = "Tr\n";
		public const string SetTextRise = "Ts\n";
		public const string SetHorizontalScale = "Tz\n";
		public const string NextLine = "T*\n";
		public const string MoveTextPosition = "Td\n";
		public const string MoveTextPositionSetLeading = "TD\n";
		public const string ShowText = "Tj\n";
		public const string ShowTextAdjusted = "TJ\n";
		public const string SetTextMatrix = "Tm\n";
		public const string SetWordSpacing = "Tw\n";
	}
}

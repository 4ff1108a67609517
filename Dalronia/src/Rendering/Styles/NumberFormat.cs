/*
 * Pairs a number format id with its format code; StylesheetReader stores each one in
 * Stylesheet.NumberFormats under its id.
 */
namespace Dalronia.Rendering.Styles
{
	using Dalronia.Documents.Theme;

	class NumberFormat
	{
		private int numberFormatId;
		private string formatCode;
		public int NumberFormatId
		{
			get { return this.numberFormatId; }
			set { this.numberFormatId = value; }
		}
		public string FormatCode
		{
			get { return this.formatCode; }
			set { this.formatCode = value; }
		}
	}
}

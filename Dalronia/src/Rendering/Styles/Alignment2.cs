/*
 * Holds the alignment settings of one cell format: horizontal and vertical alignment, indents,
 * rotation, reading order, and the wrap, shrink and hidden flags. StylesheetReader.ReadAlignment
 * creates one with these defaults and overwrites only the attributes present on the alignment
 * element.
 */
namespace Dalronia.Rendering.Styles
{
	using Dalronia.Documents.Theme;
	

	class Alignment2
	{
		private CellAlign paragraphAlgin;
		private VerticalAlign paragraphVerticalAlignment;

		private int indent;
		private int textRotation;
		private int readingOrder;
		private bool wrapText;
		private int relativeIndent;
		private bool shrinkToFit;
		private bool hidden;

		/// <summary>
		/// Defaults are left and bottom alignment, with every number zero and every flag false;
		/// hidden is not assigned here and keeps the field default false.
		/// </summary>
		public Alignment2()
		{
			paragraphAlgin = CellAlign.Left;
			paragraphVerticalAlignment = VerticalAlign.Bottom;
			indent= 0;
			textRotation = 0;
			readingOrder = 0;
			wrapText = false;
			relativeIndent = 0;
			shrinkToFit = false;
		}

		public bool Hidden
		{
			get { return hidden; }
			set { hidden = value; }
		}

		public CellAlign Horizontal
		{
			get { return this.paragraphAlgin; }
			set { this.paragraphAlgin = value; }
		}

		public VerticalAlign Vertical
		{
			get { return this.paragraphVerticalAlignment; }
			set { this.paragraphVerticalAlignment = value; }
		}

		public int Indent
		{
			get { return this.indent; }
			set { this.indent = value; }
		}

		public int TextRotation
		{
			get { return this.textRotation; }
			set { this.textRotation = value; }
		}

		public int ReadingOrder
		{
			get { return this.readingOrder; }
			set { this.readingOrder = value; }
		}

		public bool WrapText
		{
			get { return this.wrapText; }
			set { this.wrapText = value; }
		}

		public int RelativeIndent
		{
			get { return this.relativeIndent; }
			set { this.relativeIndent = value; }
		}

		public bool ShrinkToFit
		{
			get { return this.shrinkToFit; }
			set { this.shrinkToFit = value; }
		}
	}
}

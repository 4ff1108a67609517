/*
 * Groups the border lines of one cell, four sides plus three diagonal slots, each a BorderSpec.
 * StylesheetReader.ReadBorder fills the slots from the border element's children and stores the
 * object in Stylesheet.Borders by position.
 */
namespace Dalronia.Rendering.Styles
{
	using Dalronia.Documents.Theme;

	class Border
	{
		private Dalronia.Documents.Theme.BorderSpec left;
		private Dalronia.Documents.Theme.BorderSpec right;
		private Dalronia.Documents.Theme.BorderSpec top;
		private Dalronia.Documents.Theme.BorderSpec bottom;
		private Dalronia.Documents.Theme.BorderSpec landanor;
		private Dalronia.Documents.Theme.BorderSpec landanorDown;
		private Dalronia.Documents.Theme.BorderSpec landanorUp;

		/// <summary>
		/// Leaves every slot null; a side stays null when the border element has no child for it,
		/// so readers must check each slot before use.
		/// </summary>
		public Border()
		{
		}

		public Dalronia.Documents.Theme.BorderSpec Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		public Dalronia.Documents.Theme.BorderSpec Right
		{
			get { return this.right; }
			set { this.right = value; }
		}

		public Dalronia.Documents.Theme.BorderSpec Top
		{
			get { return this.top; }
			set { this.top = value; }
		}

		public Dalronia.Documents.Theme.BorderSpec Bottom
		{
			get { return this.bottom; }
			set { this.bottom = value; }
		}

		public Dalronia.Documents.Theme.BorderSpec Diagonal
		{
			get { return this.landanor; }
			set { this.landanor = value; }
		}

		public Dalronia.Documents.Theme.BorderSpec DiagonalDown
		{
			get { return this.landanorDown; }
			set { this.landanorDown = value; }
		}

		public Dalronia.Documents.Theme.BorderSpec DiagonalUp
		{
			get { return this.landanorUp; }
			set { this.landanorUp = value; }
		}
	}

}

/*
 * Value record of a scanned token: its kind, text and position.
 */
namespace Dalronia.Fonts
{
	internal struct ScanToken
	{
		public ColorSpaceKind Kind;
		public string Text;
		public int Position;
		public ScanToken(ColorSpaceKind kind, string text, int position)
		{
			this.Kind = kind;
			this.Text = text;
			this.Position = position;
		}
	}
}

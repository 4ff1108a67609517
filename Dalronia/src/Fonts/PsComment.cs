/*
 * Holds comment text as a font item of type Comment; the text is set once at construction and
 * Clone copies it.
 */
namespace Dalronia.Fonts
{
	using System;

	internal class PsComment : ICloneableFontItem
	{
		private string text;

		public PsComment(string Comment)
		{
			text = Comment;
		}

		public string Value
		{
			get
			{
				return text;
			}
		}

		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Comment;
			}
		}

		public ICloneableFontItem Clone()
		{
			return new PsComment(text);
		}
	}
}

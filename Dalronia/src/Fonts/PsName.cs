/*
 * Holds a PostScript name's text and literal flag.
 */
namespace Dalronia.Fonts
{
	using System;

	// Name object
	internal sealed class PsName : ICloneableFontItem
	{
		private bool	isLiteral;
		private string	text;
		
		/// <summary>
		/// Equality and hashing use only the text, so a literal name and an executable name with
		/// the same text match as dictionary keys. Changing Value on a name already used as a key
		/// breaks lookups of that entry.
		/// </summary>
		public override bool Equals(object obj)
		{
			PsName name = obj as PsName;
			if (name == null) return false;
			return text.Equals(name.Value);
		}
		
		public override int GetHashCode()
		{
			return text.GetHashCode();
		}
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Name;
			}
		}
		
		public PsName(string value)
		{
			text = value;
		}
		
		public ICloneableFontItem Clone()
		{
			return new PsName(text, isLiteral);
		}
		
		public PsName(string value, bool literal)
		{
			text = value;
			isLiteral = literal;
		}
		
		public string Value
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
		
		public bool IsLiteral
		{
			get
			{
				return isLiteral;
			}
			set
			{
				isLiteral = value;
			}
		}
		
		public override string ToString()
		{
			return text;
		}
	}
}

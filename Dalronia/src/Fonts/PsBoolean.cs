/*
 * Wraps a mutable boolean as a font item of type Boolean; Clone copies the current value and
 * ToString uses .NET's True/False spelling.
 */
namespace Dalronia.Fonts
{
	using System;
	using System.Drawing.Drawing2D;

	// Boolean object
	internal sealed class PsBoolean : ICloneableFontItem
	{
		private bool flag;
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Boolean;
			}
		}
		
		public ICloneableFontItem Clone()
		{
			return new PsBoolean(flag);
		}
		
		internal PsBoolean(bool value)
		{
			flag = value;
		}
		
		public bool Value
		{
			get
			{
				return flag;
			}
			set
			{
				flag = value;
			}
		}
		
		public override string ToString()
		{
			return flag.ToString();
		}
	}
}

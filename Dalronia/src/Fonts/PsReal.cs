/*
 * Stores a mutable double as a numeric font item.
 */
namespace Dalronia.Fonts
{
	using Dalronia.IO;
	using System;

	internal sealed class PsReal : INumericObject, ICloneableFontItem
	{
		private double number;
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Real;
			}
		}
		
		public ICloneableFontItem Clone()
		{
			return new PsReal(number);
		}
		
		public PsReal(double value)
		{
			number = value;
		}
		
		public double Value
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}
		
		public double AsDouble
		{
			get
			{
				return number;
			}
		}
		
		public int AsInt
		{
			get
			{
				// Throws when the magnitude exceeds 2147483647 and otherwise truncates toward
				// zero: 3.7 gives 3 and -3.7 gives -3.
				if (Math.Abs(number) > 2147483647.0) throw new OverflowException("Value is outside integer range");
				return (int)number;
			}
		}
		
		public long AsLong
		{
			get
			{
				// Truncates toward zero without a range check.
				return (long)number;
			}
		}
		
		public override string ToString()
		{
			return number.ToString();
		}
	}
}

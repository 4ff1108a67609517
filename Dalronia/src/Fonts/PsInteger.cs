/*
 * Stores a mutable 64-bit integer as a numeric font item.
 */
namespace Dalronia.Fonts
{
	using Dalronia.IO;
	using System;
	using System.Drawing.Drawing2D;

	internal sealed class PsInteger : INumericObject, ICloneableFontItem
	{
		private long number;
		
		public ICloneableFontItem Clone()
		{
			return new PsInteger(number);
		}
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Integer;
			}
		}
		
		public PsInteger(long value)
		{
			number = value;
		}
		
		/// <summary>
		/// Exact for magnitudes up to 2^53; larger values round to the nearest double.
		/// </summary>
		public double AsDouble
		{
			get
			{
				return number;
			}
		}
		
		/// <summary>
		/// Narrows with a plain cast; unlike PsReal.AsInt, no range check is made.
		/// </summary>
		public int AsInt
		{
			get
			{
				return (int)number;
			}
		}
		
		public long AsLong
		{
			get
			{
				return number;
			}
		}
		
		public long Value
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
		
		public override string ToString()
		{
			return number.ToString();
		}
	}
}

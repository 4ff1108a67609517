/*
 * Null font item whose shared Instance pads new arrays; ToString gives "null" and Clone returns a
 * new object.
 */
namespace Dalronia.Fonts
{
	using System;

	// Null object
	internal sealed class PsNull : ICloneableFontItem
	{
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Null;
			}
		}

		internal static PsNull Instance
		{
			get
			{
				return instance;
			}
		}

		private PsNull()
		{
		}

		public ICloneableFontItem Clone()
		{
			return new PsNull();
		}

		public override string ToString()
		{
			return "null";
		}

		private static PsNull instance = new PsNull();
	}
}

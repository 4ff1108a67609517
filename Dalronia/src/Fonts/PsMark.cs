/*
 * Marker font item of type Mark, used through the shared Instance; Clone returns a new object
 * rather than that instance.
 */
using System;

namespace Dalronia.Fonts
{
	internal class PsMark : ICloneableFontItem
	{
		
		private PsMark()
		{
		}
		
		public static PsMark Instance
		{
			get
			{
				return instance;
			}
		}
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Mark;
			}
		}
		
		public ICloneableFontItem Clone()
		{
			return new PsMark();
		}

		private static PsMark instance = new PsMark();
	}
}

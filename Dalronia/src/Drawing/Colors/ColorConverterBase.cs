/*
 * Declares the abstract contract for turning one ColorValue into another.
 */
using System;

namespace Dalronia.Drawing.Colors
{
	internal abstract class ColorConverterBase
	{
		public abstract ColorValue Convert(ColorValue color);
	}
}

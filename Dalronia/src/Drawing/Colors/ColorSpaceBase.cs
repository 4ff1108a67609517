/*
 * Base for parameterized color spaces, which passes its component ranges straight to ColorModel.
 */
namespace Dalronia.Drawing.Colors
{
	internal abstract class ColorSpaceBase : ColorModel
	{
		public ColorSpaceBase(params double[] components)
		: base(components)
		{
		}
	}
}
